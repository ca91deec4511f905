/*
 * Plays the game end to end through string commands and checks the visible results, one test
 * method per feature. Each test starts from the menu scene set up by the Play base constructor,
 * and runs Do commands, GoTo walks and Carry wire runs in sequence. It then reads scene objects by
 * name through Find, Get and At. Private state is read by reflection through Field. Later steps
 * depend on earlier ones, because the scene, timers and player position carry over from step to
 * step. Tests must therefore keep their step order. Timings such as "wait 12.3" are sized to let
 * the intro finish before the player gets input.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of ../shared/jobs.md, played from the example's start.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Find prefers active objects, so this reads the first TMP_Text under the active object of
    /// that name, such as a button's label.
    /// </summary>
    private static string Text(string name) => Find(name).GetComponentInChildren<TMP_Text>().text;

    [Fact]
    public void MenuButtonsHoverOpenSettingsStartAndExit()
    {
        // The label is captured once so that the same instance can be compared before and after
        // the hover events.
        var label = Find("Start").GetComponentInChildren<TMP_Text>();
        Do("enter Start");
        // Hovering tints the label to (1, 0.8, 0), and leaving it restores white.
        Assert.Equal(new Color(1f, 0.8f, 0f), label.color);
        Do("leave Start");
        Assert.Equal(Color.white, label.color);
        Do("click Settings");
        Assert.True(Find("Settings Panel").activeSelf);
        // Back must close the settings before Start can be clicked. The short wait lets the Demo
        // scene load before SceneName is read.
        Do("click Back", "click Start", "wait 0.1");
        Assert.Equal("Demo", Host.SceneName);
        // Restarting at scene 0 returns to the menu so that the Exit button can be reached again.
        Host.Start(0);
        Do("click Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SettingsChooseTheLanguageAndSetTheMixerInDecibels()
    {
        Do("click Settings", "choose Language 1");
        Assert.Equal("Назад", Text("Back"));
        // Indices 2 and -1 leave language 1 in place, so out-of-range choices are ignored rather
        // than clamped or wrapped.
        Do("choose Language 2", "choose Language -1");
        Assert.Equal("Назад", Text("Back"));
        Do("choose Language 0", "slide Music 0.1", "slide Sounds 1");
        Assert.Equal("Back", Text("Back"));
        var mixer = Field<AudioMixer>(Get<UIManager>("UIManager"), "audioMixer");
        mixer.GetFloat("MusicVolume", out var music);
        mixer.GetFloat("SoundsVolume", out var sounds);
        // Slider 0.1 must give -30 on the mixer and slider 1 must give 0, so full scale sits at 0
        // dB. The comparison uses three decimal places.
        Assert.Equal(-30f, music, 3);
        Assert.Equal(0f, sounds, 3);
        Do("click Back");
        Assert.True(Find("Main Menu").activeSelf);
        Assert.False(Find("Settings Panel").activeSelf);
    }

    [Fact]
    public void LabelsFollowTheLanguageTheirKeyAndTheNextScene()
    {
        var exit = Find("Exit").GetComponentInChildren<LocalizedText>();
        // Pointing the Exit label at the "Back" key swaps its text without touching the Exit
        // button itself.
        exit.Localize("Back");
        Assert.Equal("Back", Text("Exit"));
        // Switching the language relabels every live LocalizedText, including the ones whose key
        // was not changed, such as Start.
        LocalizationManager.instance.SetLanguage(1);
        Assert.Equal("Назад", Text("Exit"));
        Assert.Equal("Старт", Text("Start"));
        // An unknown key is shown as the key text itself instead of blank.
        exit.Localize("No such label");
        Assert.Equal("No such label", Text("Exit"));
        Do("click Start", "wait 0.1");
        // After the scene change, the new scene's labels still use language 1, so the choice
        // outlives the load.
        Assert.Equal("Новая игра", Text("New game"));
    }

    [Fact]
    public void NewGamePlaysTheBlackHoleAndHandsOverToThePlayer()
    {
        // Movement input is ignored before New game, so the player stays at x = 0.
        Do("click Start", "wait 0.1", "move 1 0", "wait 0.5", "stop");
        Assert.Equal(0f, At("Player").x);
        Do("click New game", "wait 0.5");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Find("Main Menu").activeSelf);
        // Midway through the intro the core has grown but is still below its final 4.2. The shader
        // radius, aberration and distortion are all active at this point.
        Assert.InRange(Find("Core").transform.localScale.x, 1f, 4.1f);
        Assert.True(Shader.GetGlobalFloat("_BH_Radius") > 0.1f);
        var aberration = (ChromaticAberration)Get<Volume>("Post Processing").profile.components[0];
        Assert.True(aberration.active && aberration.intensity.value > 0.5f);
        var distortion = Get<RawImage>("Distortion").material;
        Assert.True(distortion.GetFloat("_DistortionStrength") > 0.05f && distortion.GetFloat("_Swirl") > 0.1f);
        Do("wait 0.7");
        // After about 1.2 s the core reaches scale 4.2, to two decimals.
        Assert.Equal(4.2f, Find("Core").transform.localScale.x, 2);
        Assert.False(Find("Inside Black Hole").activeSelf);
        Do("wait 5.2");
        // By about 6.4 s the black hole object is gone and every effect has been reset. The
        // amplitude is 0, the centre is back at UV (0.5, 0.5), aberration is off and the
        // distortion values are zero. Debris has been flung outwards.
        Assert.Null(Find("Black Hole"));
        Assert.Equal(0f, Shader.GetGlobalFloat("_BH_Amp"));
        Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), Shader.GetGlobalVector("_BH_CenterUV"));
        Assert.False(aberration.active);
        Assert.Equal((0f, 0f), (distortion.GetFloat("_DistortionStrength"), distortion.GetFloat("_Swirl")));
        Assert.True(Get<Rigidbody>("Debris 1").linearVelocity.magnitude > 1f);
        Do("wait 1");
        // The animator's string form lists the triggers it has received; here the model has been
        // sent "start".
        Assert.Contains("triggers [start]", Get<Animator>("Model").ToString());
        Assert.False(Find("Main Menu Camera").activeSelf);
        Do("wait 5");
        // The player collider is enabled only after the full 12.3 s intro. NewGame waits exactly
        // this long.
        Assert.True(Get<BoxCollider>("Player").enabled);
        Assert.False(Find("Start Camera").activeSelf);
        Assert.Equal(ShadowCastingMode.ShadowsOnly, Get<Renderer>("Roof Panel 1").shadowCastingMode);
        Assert.True(Find("Station Lights").activeSelf && Find("HUD").activeSelf);
        Do("move 1 0", "wait 0.5");
        Assert.True(At("Player").x > 0.5f);
    }

    [Fact]
    public void FadesOnTheMenuThenPauseContinueAndExit()
    {
        Do("click Start", "wait 0.1");
        var screen = Get<Image>("Black Screen");
        // At 0.48 s the fade is roughly half done, with alpha between 0.4 and 0.6, so a fade takes
        // about a second.
        Do("click Fade in", "wait 0.48");
        Assert.True(screen.gameObject.activeSelf);
        Assert.InRange(screen.color.a, 0.4f, 0.6f);
        Do("wait 0.6", "click Fade out", "wait 0.48");
        Assert.InRange(screen.color.a, 0.4f, 0.6f);
        Do("wait 0.6");
        // When the fade-out completes, alpha is 0 and the black screen is deactivated, not just
        // made clear.
        Assert.Equal(0f, screen.color.a);
        Assert.False(screen.gameObject.activeSelf);
        Do("click New game", "wait 12.3", "click Pause");
        Assert.True(Find("Pause Panel").activeSelf);
        Do("click Continue");
        // Continue closes the pause panel without reopening the main menu or the settings.
        Assert.False(Find("Pause Panel").activeSelf || Find("Main Menu").activeSelf || Find("Settings Panel").activeSelf);
        Do("click Pause", "click Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MovingPushesTurnsAndSoundsThePlayer()
    {
        NewGame();
        var body = Get<Rigidbody>("Player");
        Do("move 1 0", "wait 0.02");
        // After one 0.02 s step the body has turned between 28 and 28.9 degrees toward the move
        // direction, so turning is rate-limited rather than instant.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, body.rotation), 28f, 28.9f);
        Do("wait 2");
        // Two seconds of thrust give an x velocity between 5 and 15.
        Assert.InRange(body.linearVelocity.x, 5f, 15f);
        Assert.Contains("isWalk True", Get<Animator>("Model").ToString());
        Assert.True(Get<AudioSource>("Fire").isPlaying && Find("Fire Left").activeSelf);
        Assert.True(Get<AudioSource>("Model").isPlaying);
        // Footstep pitch is varied only within ±5% of 1.
        Assert.InRange(Get<AudioSource>("Model").pitch, 0.95f, 1.05f);
        // The audio listener tracks the player's position exactly.
        Assert.Equal(At("Player"), At("Audio Listener"));
        Do("stop");
        Assert.Contains("isWalk False", Get<Animator>("Model").ToString());
        Assert.False(Get<AudioSource>("Fire").isPlaying || Find("Fire Left").activeSelf);
        Do("wait 4");
        // With no input, drag brings the speed below 0.5 within 4 s.
        Assert.True(body.linearVelocity.magnitude < 0.5f);
    }

    [Fact]
    public void WalkAndFlyZonesSwitchTheMode()
    {
        NewGame();
        var body = Get<Rigidbody>("Player");
        Assert.False(body.useGravity);
        // Fly mode has no gravity, and it freezes both rotation and height.
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY, body.constraints);
        Assert.True(Find("Space Sphere").activeSelf);
        // The walk zone around x = -10 switches on gravity and frees the Y position. It also sets
        // damping to 10 and the mover's speed to 50, and hides the space sphere.
        GoTo(-10, 0);
        Assert.True(body.useGravity);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, body.constraints);
        Assert.Equal(10f, body.linearDamping);
        Assert.Equal(50f, Field<float>(Get<PlayerMover>("Player"), "_speed"));
        Assert.False(Find("Space Sphere").activeSelf);
        // Leaving the zone at x = -16 restores fly mode.
        GoTo(-16, 0);
        Assert.False(body.useGravity);
        Assert.True(Find("Space Sphere").activeSelf);
    }

    [Fact]
    public void InteractCallsTheInteractableOnlyInsideItsTrigger()
    {
        NewGame();
        // Entering and then leaving the trigger at (0, 6) proves that interact outside it logs
        // nothing. The trigger is not just a one-time flag.
        GoTo(0, 6);
        GoTo(0, 2);
        Do("interact");
        Assert.DoesNotContain("Interact", Lines);
        GoTo(0, 6);
        // The extra wait lets the interactable run. It logs "Interact", and the Demo Object
        // removes itself.
        Do("interact", "wait 0.02");
        Assert.Contains("Interact", Lines);
        Assert.Null(Find("Demo Object"));
    }

    [Fact]
    public void WireEndsAreCarriedTetheredPluggedAndDropped()
    {
        NewGame();
        int plugged = 0, unplugged = 0;
        Get<PlugController>("Plug 1").OnWirePlugged.AddListener(() => plugged++);
        Get<PlugController>("Plug 1").OnWireUnplugged.AddListener(() => unplugged++);
        var player = Get<PlayerManager>("Player");
        // The wire end is the first child of Wire 1, and it follows the player while carried.
        var end = Find("Wire 1").transform.GetChild(0);
        GoTo(10, 3);
        Do("interact", "move 0 1", "wait 3", "stop");
        Assert.True(player.IsAnchored);
        // Pushing +z for 3 s while carrying leaves the player between 9.5 and 10.01 from (10, 1,
        // 6). The z velocity is no longer positive, so the wire holds the player back at about 10
        // units.
        Assert.InRange(Vector3.Distance(At("Player"), new Vector3(10, 1, 6)), 9.5f, 10.01f);
        Assert.True(Get<Rigidbody>("Player").linearVelocity.z <= 0.01f);
        Assert.InRange(Vector3.Distance(At("Player"), end.position), 0f, 0.3f);
        GoTo(10, -3);
        // Interacting at the plug at (10, -3) plugs the end in once and releases the tether.
        Do("interact");
        Assert.Equal(1, plugged);
        Assert.False(player.IsAnchored);
        // A second interact at the plug unplugs it and re-attaches the player.
        Do("interact");
        Assert.Equal(1, unplugged);
        Assert.True(player.IsAnchored);
        GoTo(10, 1);
        // Interacting away from a plug drops the end, which then falls freely.
        Do("interact");
        Assert.False(player.IsAnchored);
        Assert.False(end.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal((1, 1), (plugged, unplugged));
    }

    [Fact]
    public void PluggedWiresOpenTheRooms()
    {
        NewGame();
        // Four plugged wires, at x = 10, 14, 18 and 22, open Room03.
        foreach (var x in new[] { 10, 14, 18, 22 }) Carry(x, x);
        var door03 = Get<Animator>("Room03 Door");
        Assert.True(door03.GetBool("isOpen"));
        // The player is still at the last plug, so this interact unplugs the wire and the door
        // closes. The next interact plugs it back.
        Do("interact");
        Assert.False(door03.GetBool("isOpen"));
        Do("interact");
        // Three more wires open Room05 and turn its bulb green.
        foreach (var x in new[] { 30, 34, 38 }) Carry(x, x);
        Assert.True(Get<Animator>("Room05 Door").GetBool("isOpen"));
        Assert.Equal(Color.green, Bulb("Room05 Bulb"));
        Assert.True(Get<AudioSource>("Room05 Door").isPlaying);
        // Standing on the button at (44, -6) plays its sound. Leaving it and stepping back on
        // plays nothing more, so the sound is a one-off.
        GoTo(44, -6);
        Do("wait 0.6");
        Assert.True(Get<AudioSource>("Room05 Button").isPlaying);
        GoTo(44, 0);
        GoTo(44, -6);
        Do("wait 0.6");
        Assert.False(Get<AudioSource>("Room05 Button").isPlaying);
        // One generator wire is not enough. The lights come on only after the second wire at x =
        // 50.
        Carry(46, 46);
        Assert.False(Find("Generator Lights").activeSelf);
        Carry(50, 50);
        Assert.True(Find("Generator Lights").activeSelf && Get<DoorTrigger>("Generator Door").isActive);
        Assert.Equal(Color.green, Bulb("Generator Bulb"));
        Assert.True(Get<Rigidbody>("Player").useGravity);
        Assert.True(Get<AudioSource>("Generator").isPlaying);
        // Unplugging at the generator afterwards leaves its lights and bulb on.
        Do("interact");
        Assert.True(Find("Generator Lights").activeSelf);
        Assert.Equal(Color.green, Bulb("Generator Bulb"));
    }

    [Fact]
    public void ButtonsUnderThePlayerOrABoxOpenRoom06AndTheBoxHoldsItsAxis()
    {
        NewGame();
        var first = Get<Renderer>("Main Button 1").sharedMaterials[0];
        // Color.green * 2 also doubles alpha, giving (0, 2, 0, 2) as the expected emission.
        Assert.Equal(Color.green * 2, first.GetColor("_EmissionColor"));
        var player = Get<Rigidbody>("Player");
        GoTo(62, 0);
        // Standing on button 1 turns it green, but the main door stays shut. Pushing the box locks
        // the player's X position and Y rotation, and the box is locked in X.
        GoTo(62, -3.6f);
        Do("wait 0.6");
        Assert.Equal(Color.green, first.GetColor("_BaseColor"));
        Assert.False(Get<Animator>("Main Door").GetBool("isOpen"));
        // HasFlag with two flags requires both bits to be set.
        Assert.True(player.constraints.HasFlag(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY));
        Assert.Equal(RigidbodyConstraints.FreezePositionX, Get<Rigidbody>("Box").constraints);
        Assert.True(Get<Animator>("Model").GetBool("isPush"));
        // Stepping off restores the fly constraints and frees the box. Button 1 stays green, so it
        // latches.
        GoTo(62, 0);
        Do("wait 0.6");
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY, player.constraints);
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Box").constraints);
        Assert.False(Get<Animator>("Model").GetBool("isPush"));
        Assert.Equal(Color.green, first.GetColor("_BaseColor"));
        GoTo(66, -4);
        Do("wait 0.6");
        // Button 2 at (66, -4) opens the main door. The door sound is between 0.5 and 1.31 s in,
        // which matches the GoTo wait of 0.3 s plus the 0.6 s wait.
        Assert.True(Get<Animator>("Main Door").GetBool("isOpen"));
        Assert.Equal(Color.green, Bulb("Main Bulb"));
        Assert.InRange(Get<AudioSource>("Main Door").time, 0.5f, 1.31f);
        GoTo(66, 0);
        Do("wait 0.6");
        // Unlike button 1, button 2 does not latch, and its button and bulb go back to red.
        Assert.False(Get<Animator>("Main Door").GetBool("isOpen"));
        Assert.Equal(Color.red, Get<Renderer>("Main Button 2").sharedMaterials[0].GetColor("_BaseColor"));
        Assert.Equal(Color.red, Bulb("Main Bulb"));
        GoTo(70, -4);
        Do("wait 0.6");
        Assert.True(Get<Animator>("Secondary Door").GetBool("isOpen"));
        Assert.Equal(Color.green, Bulb("Secondary Bulb 2"));
        GoTo(70, 0);
        Do("wait 0.6");
        Assert.False(Get<Animator>("Secondary Door").GetBool("isOpen"));
        Assert.Equal(Color.red, Bulb("Secondary Bulb 1"));
    }

    [Fact]
    public void ActiveDoorsOpenForThePlayerAndInactiveOnesIgnoreIt()
    {
        NewGame();
        GoTo(56, 0);
        // The generator door ignores the player until it is made active.
        Assert.False(Get<Animator>("Generator Door").GetBool("isOpen"));
        GameManager.Instance.OpenLastDoor();
        GoTo(88, 0);
        Do("wait 1");
        var sound = Get<AudioSource>("Last Door");
        // After about 1.3 s the open sound has stopped, with its position between 1.2 and 1.3 s.
        Assert.True(Get<Animator>("Last Door").GetBool("isOpen"));
        Assert.False(sound.isPlaying);
        Assert.InRange(sound.time, 1.2f, 1.3f);
        GoTo(84, 0);
        Assert.False(Get<Animator>("Last Door").GetBool("isOpen"));
        // Closing replays the sound from a later point, between 4.5 and 8 s.
        Assert.True(sound.isPlaying);
        Assert.InRange(sound.time, 4.5f, 8f);
    }

    [Fact]
    public void TheComputerTakesOverTheViewAndEscapeGivesItBack()
    {
        NewGame();
        GoTo(82, 2);
        var screen = Get<Renderer>("Computer");
        // Mask 257 has bits 0 and 8 set, and opening the computer clears bit 8 to leave 1.
        Assert.Equal(257u, screen.renderingLayerMask);
        Do("interact", "wait 0.1");
        // While the computer view is up, the player camera's Follow is cleared. Player input and
        // movement are off, the cursor is free and time is stopped.
        Assert.Contains("state 'ComputerCamera'", Get<Animator>("CameraSwitcher").ToString());
        Assert.Null(Get<Unity.Cinemachine.CinemachineCamera>("Player Camera").Follow);
        Assert.False(Field<bool>(Get<InputController>("InputController"), "_isInputEnabled"));
        Assert.True(Get<Canvas>("Computer UI").enabled && Find("Desktop").activeSelf);
        Assert.False(Find("HUD").activeSelf || Get<PlayerMover>("Player").enabled);
        Assert.Equal((CursorLockMode.None, true, 0f), (Cursor.lockState, Cursor.visible, Time.timeScale));
        Assert.Equal(1u, screen.renderingLayerMask);
        // The desktop shows exactly these two icons, in this order.
        Assert.Equal(new[] { "Symbols", "Message" }, Find("Icons").GetComponentsInChildren<TMP_Text>().Select(t => t.text));
        Do("click Message");
        Assert.True(Find("Message Window #1").activeSelf);
        Assert.Contains("one-shots [Click]", Get<AudioSource>("Computer").ToString());
        // The switcher returns to the main camera within 0.4 s, but Follow is restored only after
        // a further 0.2 s.
        Do("escape", "wait 0.4");
        Assert.Contains("state 'MainCamera'", Get<Animator>("CameraSwitcher").ToString());
        Assert.Null(Get<Unity.Cinemachine.CinemachineCamera>("Player Camera").Follow);
        Do("wait 0.2");
        Assert.Equal(Find("Player").transform, Get<Unity.Cinemachine.CinemachineCamera>("Player Camera").Follow);
        Assert.Equal((CursorLockMode.Locked, 1f, 257u), (Cursor.lockState, Time.timeScale, screen.renderingLayerMask));
        Assert.False(Get<Canvas>("Computer UI").enabled);
        Assert.True(Get<PlayerMover>("Player").enabled && Find("HUD").activeSelf);
        var crt = Get<RawImage>("CRT Screen");
        Assert.Equal("Computer Screen", crt.texture.name);
        // The CRT overlay keeps its own texture and a curvature of 0.14.
        Assert.Equal(0.14f, crt.material.GetFloat("_Curvature"));
        Do("move 1 0", "wait 0.5");
        Assert.True(At("Player").x > 82.5f);
    }

    [Fact]
    public void FrederikoShowsItsPictureThenClosesTheComputer()
    {
        NewGame();
        OpenComputer();
        // Escape does not close the view at once. The picture stays up and the Frederiko icon is
        // removed, and the computer closes within 2 s with time running again.
        Do("click Frederiko", "escape");
        var picture = (RectTransform)Find("Image").transform;
        Assert.Equal(new Vector2(1080, 1080), picture.sizeDelta);
        Assert.Contains("one-shots [Frederiko]", Get<AudioSource>("Computer").ToString());
        Assert.True(Get<Canvas>("Computer UI").enabled);
        Assert.Null(Find("Frederiko"));
        Do("wait 2");
        Assert.False(Get<Canvas>("Computer UI").enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("Image"));
    }

    [Fact]
    public void DecryptorsUnlockTheSymbolGameWhichOpensTheLastDoor()
    {
        NewGame();
        OpenComputer();
        Do("click Symbols");
        // While locked, the symbols view is red at alpha 180, hides the options and shows the Lock
        // sprite.
        Assert.Equal(new Color32(255, 0, 0, 180), Get<Image>("Symbols Content").color);
        Assert.False(Find("Options").activeSelf);
        Assert.Equal("Lock", Get<Image>("Image").sprite.name);
        Do("escape");
        GoTo(74, -6);
        GoTo(77, -6);
        // Walking over (74, -6) and (77, -6) collects two decryptors, which removes them from the
        // scene.
        Assert.Equal(2, GameManager.Instance.decryptorCurrentCount);
        Assert.Null(Find("Decryptor 1"));
        OpenComputer();
        // The symbols window must be closed and reopened to show the unlocked game.
        Do("click Close Symbols", "click Symbols");
        var targets = Enumerable.Range(1, 4).Select(i => Text($"Target {i}")).ToArray();
        var options = Find("Options").GetComponentsInChildren<OptionButtonUI>();
        Assert.Equal(20, options.Length);
        // Subset here means the four target words are among the 20 option words.
        Assert.Subset(options.Select(o => o.Word).ToHashSet(), targets.ToHashSet());
        var wrong = options.First(o => !targets.Contains(o.Word));
        // A wrong pick flashes red and plays the "Wrong" clip, then returns to white within 0.3 s.
        Do("click " + wrong.Word);
        Assert.Equal(Color.red, wrong.GetComponent<Image>().color);
        Assert.Contains("Wrong]", Get<AudioSource>("Computer").ToString());
        Do("wait 0.3");
        Assert.Equal(Color.white, wrong.GetComponent<Image>().color);
        // Each target is clicked twice, and it must still end green.
        foreach (var word in targets) Do("click " + word, "click " + word);
        Assert.All(options.Where(o => targets.Contains(o.Word)), o => Assert.Equal(Color.green, o.GetComponent<Image>().color));
        // Finding all four targets activates the last door, turns its bulb green and shows the win
        // window.
        Assert.True(Get<DoorTrigger>("Last Door").isActive);
        Assert.Equal(Color.green, Bulb("Last Bulb"));
        Assert.True(Find("Win Window").activeSelf);
    }

    [Fact]
    public void TheShipEndsTheGameAndReturnsToTheMenu()
    {
        NewGame();
        OpenComputer();
        Do("escape", "wait 0.1");
        GameManager.Instance.OpenLastDoor();
        GoTo(94, 0);
        Do("interact", "wait 2");
        Assert.True(Find("Last Camera").activeSelf);
        // Boarding the ship shows the last camera and turns off player input. Movement input then
        // leaves the player within 0.1 of where they stood.
        Assert.False(Get<PlayerInput>("InputController").inputIsActive);
        Assert.Equal(ShadowCastingMode.On, Get<Renderer>("Roof Panel 2").shadowCastingMode);
        Assert.Contains("triggers [Flight]", Get<Animator>("Spaceship").ToString());
        var at = At("Player");
        Do("move 1 0", "wait 1");
        Assert.True(Vector3.Distance(at, At("Player")) < 0.1f);
        Do("wait 7");
        // About 9 s after boarding, the Menu scene is back with the cursor unlocked and visible.
        Assert.Equal("Menu", Host.SceneName);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void ReachingTheQuestPointsFinishesTheQuests()
    {
        Do("click Start", "wait 0.1");
        // Entering the Demo scene logs the start of quest step 1 of 2.
        Assert.Contains("[QuestManager] Старт шага 1/2: Reach the station", Lines);
        Loader.LoadScene(Loader.Scene.Menu);
        // The Demo scene is reloaded through the menu, so Assert.Single checks that completion and
        // step 2 are each logged once after the reload.
        Do("wait 0.1", "click Start", "wait 0.1", "click New game", "wait 12.3");
        GoTo(5, 0);
        Assert.Single(Lines, l => l == "[QuestManager] Завершён: Reach the station");
        Assert.Single(Lines, l => l == "[QuestManager] Старт шага 2/2: Find the computer");
        // Reaching x = 80 finishes the last step.
        GoTo(80, 0);
        Assert.Single(Lines, l => l == "[QuestManager] Все квесты завершены.");
    }

    [Fact]
    public void DesktopIconsOpenOneSymbolWindowAndNumberedMessages()
    {
        NewGame();
        OpenComputer();
        // Two Message clicks give numbered windows #1 and #2, while two Symbols clicks keep a
        // single Symbols Window.
        Do("click Message", "click Symbols", "click Message", "click Symbols");
        Assert.NotNull(Find("Message Window #1"));
        Assert.NotNull(Find("Message Window #2"));
        Assert.Single(Host.Objects, g => g.name == "Symbols Window");
        var windows = Find("Windows").transform;
        // The Symbols Window is the last child of Windows, so the latest click moved it to the
        // end.
        Assert.Equal("Symbols Window", windows.GetChild(windows.childCount - 1).name);
        Assert.Equal(2, WindowManager.Instance.Count(WindowEnum.SECRET_MESSAGE_WINDOW));
    }

    [Fact]
    public void PlanetForceFieldOutlineAndBulbsShowTheirEffects()
    {
        NewGame();
        var planet = Get<PlanetController>("Planet");
        Material surface = Get<Renderer>("Planet").sharedMaterial, cloudLayer = Get<Renderer>("Clouds").sharedMaterial;
        float clouds = surface.GetFloat("_CloudRotation"), yaw = Find("Planet").transform.rotation.eulerAngles.y;
        Do("wait 1");
        // Over 1 s, the cloud rotation grows by cloudRotationSpeed, to one decimal. The cloud
        // layer's _Rotation mirrors it, and the planet's yaw grows by planetRotationSpeed, wrapped
        // at 360.
        Assert.Equal(clouds + planet.cloudRotationSpeed, surface.GetFloat("_CloudRotation"), 1);
        Assert.Equal(surface.GetFloat("_CloudRotation"), cloudLayer.GetFloat("_Rotation"));
        Assert.Equal((yaw + planet.planetRotationSpeed) % 360, Find("Planet").transform.rotation.eulerAngles.y, 1);
        var field = new MaterialPropertyBlock();
        Get<Renderer>("Force Field").GetPropertyBlock(field);
        Vector3 p = At("Player");
        // The force field receives the player's position as _ContactPos with w = 0, along with a
        // radius of 10 and a touch width of 0.6.
        Assert.Equal(new Vector4(p.x, p.y, p.z, 0), field.GetVector("_ContactPos"));
        Assert.Equal((10f, 0.6f), (field.GetFloat("_Radius"), field.GetFloat("_TouchWidth")));
        Get<ForceFieldContact>("Force Field").player = null;
        Do("wait 0.02");
        Get<Renderer>("Force Field").GetPropertyBlock(field);
        // With no player, the contact is moved out to x = 1e9.
        Assert.Equal(1e9f, field.GetVector("_ContactPos").x);
        Assert.False(Get<Renderer>("Outline_Mesh").enabled);
        GoTo(-5, -4);
        // The outline appears only while the player is at (-5, -4).
        Assert.True(Get<Renderer>("Outline_Mesh").enabled);
        GoTo(-5, 0);
        Assert.False(Get<Renderer>("Outline_Mesh").enabled);
        Assert.Equal(Color.red, Bulb("Room05 Bulb"));
    }

    [Fact]
    public void ALeftClickExplodesWhereTheCameraRayHits()
    {
        // Left-clicking at screen point (960, 540) blasts Debris 1 and 2. Debris 3 and the player
        // stay still, so only objects near the ray hit are pushed.
        Do("click Start", "wait 0.1", "point 960 540", "lmb");
        Assert.True(Get<Rigidbody>("Debris 1").linearVelocity.magnitude > 1f);
        Assert.True(Get<Rigidbody>("Debris 2").linearVelocity.magnitude > 1f);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Debris 3").linearVelocity);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Player").linearVelocity);
    }

    [Fact]
    public void TheLoaderLoadsTheSceneNamedLikeItsValue()
    {
        Loader.LoadScene(Loader.Scene.Demo);
        Do("wait 0.02");
        Assert.Equal("Demo", Host.SceneName);
        // The loaded Demo scene contains its GameManager.
        Assert.NotNull(Find("GameManager"));
        Loader.LoadScene(Loader.Scene.Menu);
        Do("wait 0.02");
        Assert.Equal("Menu", Host.SceneName);
    }
}
