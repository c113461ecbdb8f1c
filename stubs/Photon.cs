// Stand-in for Photon, the game's network layer: a view and its owner.
using UnityEngine;

namespace Photon.Pun;

public class PhotonView : MonoBehaviour
{
    public Photon.Realtime.Player Owner;
}
