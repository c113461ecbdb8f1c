// Stand-in for Photon's network player.
namespace Photon.Realtime;

public class Player
{
    public string NickName;
    public bool IsLocal;
}
