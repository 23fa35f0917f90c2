using UnityEngine;

/// <summary>
/// The intro sequence of a level, with its own cameras; AvatarManager plays it before the round
/// and removes it when it ends or is skipped.
/// </summary>
public class CinematicSequence : MonoBehaviour
{
}
