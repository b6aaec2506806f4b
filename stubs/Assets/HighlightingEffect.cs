// Stand-in for HighlightingEffect, the camera component of the third-party highlighting asset that
// draws the outlines of HighlightableObjects. Only switched on and off by the scripts.
using UnityEngine;

public class HighlightingEffect : MonoBehaviour
{
}
