using UnityEngine;

namespace Landfall.Poses;

/// <summary>
/// An simple component that can be stored 
/// </summary>
public class TrackedBone : MonoBehaviour
{
}
