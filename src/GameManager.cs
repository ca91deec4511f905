/*
 * Holds the single scene-wide manager that other scripts reach through Instance, finding the
 * player, input controller and camera switcher by tag and name in Start. It drives the game's arc.
 * NewGame starts the black-hole sequence, which calls InsideBlackHole and then AfterBlackHole.
 * AfterBlackHole explodes objects, starts the player animation, and six seconds later enables
 * input and reveals hidden objects. Decryptor pickups count toward enabling the symbol-match mini
 * game. SeatOnSpaceship switches to the last camera, disables input and reloads scene 0 after ten
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public PlayerManager PlayerManager { get; private set; }
    public InputController InputController { get; private set; }
    public CinemachineSwitcher CinemachineSwitcher { get; private set; }

    public GameObject CurrentComputer;
    public bool SymbolMatchMiniGameEnabled;
    
    private static GameManager _instance;

    [SerializeField] private BlackHoleSequence holeSequence;
    [SerializeField] private GameObject mainMenuCamera;
    [SerializeField] private GameObject startCatSceneCamera;
    [SerializeField] private GameObject roof;
    [SerializeField] private GameObject insideBlackHole;
    [SerializeField] private PhysicsExplosion physicsExplosion;
    [SerializeField] private GameObject[] gameObjectsToShow;

    private AudioSource audioSource;
    [SerializeField] private InputController inputController;
    public int decryptorCurrentCount;
    public int decryptorCount;
    
    [SerializeField]private GameObject sphereSpace;
    
    [SerializeField]private LightBulb[] lightBulbsLast;
    [SerializeField] private DoorTrigger doorTriggerLast;
    [SerializeField] GameObject lastCamera;
    [SerializeField] private UnityEngine.InputSystem.PlayerInput playerInput;

    public static GameManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The first instance is kept; any later one destroys its GameObject at the end of the
        // frame.
        if (_instance == null)
            _instance = this;
        else
            Destroy(this.gameObject);
        
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // These lookups run in Start, after every object's Awake. Each throws if the tag or object
        // name is missing.
        PlayerManager = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerManager>();
        InputController = GameObject.Find("InputController").GetComponent<InputController>();
        CinemachineSwitcher = GameObject.Find("CameraSwitcher").GetComponent<CinemachineSwitcher>();
    }
    
    public void NewGame()
    {
        holeSequence.gameObject.SetActive(true);
        holeSequence.Play(holeSequence.transform.position);
        audioSource.Play();
    }

    public void InsideBlackHole()
    {
        insideBlackHole.gameObject.SetActive(false);
    }
    
    public void AfterBlackHole()
    {
        StartCoroutine(AfterBlackHoleCoroutine());
    }

    private IEnumerator AfterBlackHoleCoroutine()
    {
        physicsExplosion.ExplodeHere();
        
        // Sequence: the explosion first, then after 1 s the player animation and the menu camera
        // switched off, then after 5 more seconds input, player collider and the gameplay view.
        yield return new WaitForSeconds(1);
        
        PlayerManager.StartAnimation();
        mainMenuCamera.SetActive(false);

        yield return new WaitForSeconds(5);
        inputController.EnableInput();
        PlayerManager.GetComponent<Collider>().enabled = true;
        startCatSceneCamera.SetActive(false);
        foreach (var roofRenderer in roof.GetComponentsInChildren<Renderer>())
        {
            // Roof renderers become shadows-only, so the roof still darkens the scene but is not
            // drawn; SeatOnSpaceship turns them back on.
            roofRenderer.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
        }

        foreach (var go in gameObjectsToShow)
        {
            go.SetActive(true);
        }
    }

    public void TakeDecryptor()
    {
        decryptorCurrentCount += 1;
        
        // With decryptorCount 3, the third pickup enables the mini game, and later pickups leave
        // it enabled.
        if (decryptorCurrentCount >= decryptorCount)
        {
            SymbolMatchMiniGameEnabled = true;
        }
    }

    public void OpenLastDoor()
    {
        foreach (var lightBulb in lightBulbsLast)
        {
            lightBulb.TurnOn();
        }

        // The last door reacts to the player only once isActive is set here.
        doorTriggerLast.isActive = true;
    }

    public void SeatOnSpaceship()
    {
        lastCamera.SetActive(true);
        // Input is stopped through PlayerInput here, not through InputController.
        playerInput.DeactivateInput();
        Debug.Log("SeatOnSpaceship");
        StartCoroutine(EndCoroutine());
        
        foreach (var roofRenderer in roof.GetComponentsInChildren<Renderer>())
        {
            roofRenderer.shadowCastingMode = ShadowCastingMode.On;
        }
    }

    public void TurnOnSphere()
    {
        sphereSpace.gameObject.SetActive(true);
    }
    
    public void TurnOffSphere()
    {
        sphereSpace.gameObject.SetActive(false);
    }

    private IEnumerator EndCoroutine()
    {
        yield return new WaitForSeconds(10);
        
        // The cursor is freed, unlocked and shown, before scene 0 reloads after the 10-second wait.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        
        SceneManager.LoadScene(0);
    }
}
