using UnityEngine;

/// <summary>
/// Sits on a wire's root. The end anchor, a child with a Rigidbody, follows the player while its
/// end is carried and goes back to physics when it is dropped.
/// </summary>
public class WireController : MonoBehaviour
{
    /// <summary>
    /// The wire's length: the carrier can't get farther than this from the start anchor.
    /// </summary>
    public float maxDistanceToStarAnchor;
    
    public GameObject starAnchorTemp;

    [SerializeField] private Rigidbody _endAnchor;

    public void ChangeEndAnchorPosition(Vector3 position)
    {
        _endAnchor.isKinematic = true;
        _endAnchor.MovePosition(position);
    }

    public void DropWire()
    {
        // The end stays or falls as its Rigidbody's gravity says.
        _endAnchor.isKinematic = false;
    }
}
