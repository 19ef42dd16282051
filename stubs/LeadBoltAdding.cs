// Stand-in for the ad network's component, which Win1 adds by name. Ad services are not rebuilt:
// this one shows no ad.
using UnityEngine;

public class LeadBoltAdding : MonoBehaviour {
}
