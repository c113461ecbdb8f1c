// Stand-in for Unity's localization: the component that sets a label's localized text.
namespace UnityEngine.Localization.PropertyVariants;

public class GameObjectLocalizer : MonoBehaviour;
