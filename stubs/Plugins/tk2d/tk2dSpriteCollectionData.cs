// Stand-in for 2D Toolkit's tk2dSpriteCollectionData (a sprite atlas asset); the code only names the
// type in tk2dRuntime.ISpriteCollectionForceBuild.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
