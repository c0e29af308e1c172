/*
 * An empty marker component; Dio finds its thrown knives by searching the scene for this type.
 */
using UnityEngine;

public class DioKnife : MonoBehaviour
{
}
