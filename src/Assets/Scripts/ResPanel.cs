/*
 * An empty behaviour: attaching it only gives its object a component of this type.
 */
using UnityEngine;

public class ResPanel : MonoBehaviour
{
}
