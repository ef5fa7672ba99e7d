/*
 * An empty MonoBehaviour component that declares no fields or methods of its own.
 */
using UnityEngine;

public class SortingLayerExposed : MonoBehaviour
{
}
