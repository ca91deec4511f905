/*
 * Lets the player carry a wire end and plug it into a nearby plug. Take unplugs first if needed
 * and anchors the player to the wire's start anchor. FixedUpdate then drags the wire end to the
 * player. Use plugs it into the plug recorded by SetNearPlug and releases the player, and Drop
 * releases the player and has the wire controller drop the wire.
 */
using UnityEngine;


public class WireEnd : MonoBehaviour, ITakeable
{
    public WireType WireType;
    private bool _isTaken;
    private GameManager _gameManager;
    private WireController _wireController;
    private bool _isPlugAvailable;
    private PlugController _plugController;
    private bool _isPlugged;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _gameManager = GameManager.Instance;
        _wireController = GetComponentInParent<WireController>();
    }

    private void FixedUpdate()
    {
        if (_isTaken)
        {
            _wireController.ChangeEndAnchorPosition(_gameManager.PlayerManager.transform.position);
        }
    }

    public void SetNearPlug(PlugController plug)
    {
        _isPlugAvailable = true;
        // Each call overwrites the previous plug, so the most recently entered plug becomes the
        // target.
        _plugController = plug;
    }

    public void UnsetNearPlug(PlugController plug)
    {
        if (plug != _plugController) return;
        _isPlugAvailable = false;
        _plugController = null;
    }

    public void Use()
    {
        if (_isPlugAvailable && !_isPlugged)
        {
            Debug.Log("Interact with " + _plugController.gameObject.name);

            _isPlugged = true;
            DeattachPlayer();

            _plugController.SetWire(WireType);
        }
    }

    public void Take()
    {
        if (_isPlugged)
        {
            _isPlugged = false;

            _plugController.UnsetWire(WireType);
        }

        AttachPlayerToWire();
    }

    public void Drop()
    {
        DeattachPlayer();
        _wireController.DropWire();
    }

    /// <summary>
    /// Also requires the wire to be held, which Use itself does not check.
    /// </summary>
    public bool IsUseAvailable() =>
        _isPlugAvailable && _isTaken && !_isPlugged;

    private void AttachPlayerToWire()
    {
        _isTaken = true;
        _gameManager.PlayerManager.IsAnchored = true;
        // The distance limit and anchor point are read once when the wire is taken and are not
        // updated while it is held.
        _gameManager.PlayerManager.MaxAnchorDistance = _wireController.maxDistanceToStarAnchor;
        _gameManager.PlayerManager.AnchorPosition = _wireController.starAnchorTemp.transform.position;
    }

    private void DeattachPlayer()
    {
        _isTaken = false;
        _gameManager.PlayerManager.IsAnchored = false;
    }
}
