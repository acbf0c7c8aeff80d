using UnityEngine;

// Marks the destination trigger where the train has to stop.
public class DestinationHandler : MonoBehaviour
{
}
