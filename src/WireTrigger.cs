using UnityEngine;

/// <summary>
/// Uses the WireEnd on the same object; the log lines need a parent transform.
/// </summary>
public class WireTrigger : MonoBehaviour
{
    private WireEnd _wireEnd;
    private GameManager _gameManager;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _wireEnd = GetComponent<WireEnd>();
        _gameManager = GameManager.Instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log(transform.parent.name + " triggered by " + other.gameObject.name);
            _gameManager.PlayerManager.SetTakeable(_wireEnd);
        }
        else if (other.gameObject.CompareTag("Plug"))
        {
            Debug.Log(transform.parent.name + " triggered by " + other.gameObject.name);
            // Objects tagged Plug are expected to carry a PlugController.
            _wireEnd.SetNearPlug(other.gameObject.GetComponent<PlugController>());
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            _gameManager.PlayerManager.RemoveTakeable(_wireEnd);
        } 
        else if (other.gameObject.CompareTag("Plug"))
        {
            // Leaving a Plug clears the current plug only if it is the one recorded.
            _wireEnd.UnsetNearPlug(other.gameObject.GetComponent<PlugController>());
        }
    }
}
