// Stand-in for HBAO, the third-party horizon-based ambient-occlusion image effect (a component on a
// camera). Only switched on and off by the scripts; the engine stand-in draws no image effects.
using UnityEngine;

public class HBAO : MonoBehaviour
{
}
