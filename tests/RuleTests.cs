/*
 * Checks lower-level rules through the Play helpers, which click, move, wait and read scene
 * objects or logged Lines. Each test sets up a scene with NewGame or the Start click. It then
 * changes component fields directly, sometimes by reflection with SetField, and asserts on
 * velocities, call records, window states or event counts. The two nested doubles stand in for
 * ITakeable and IInteractable. They record what PlayerManager.Interact calls, so the order of
 * those calls can be compared as a string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Appends each call name with a trailing space, and IsUseAvailable returns whatever the test
    /// sets.
    /// </summary>
    private class Takeable : ITakeable
    {
        public bool UseAvailable;
        public string Calls = "";
        public void Take() => Calls += "take ";
        public void Use() => Calls += "use ";
        public void Drop() => Calls += "drop ";
        public bool IsUseAvailable() => UseAvailable;
    }

    private class Interactable : IInteractable
    {
        public int Count;
        public void Interact() => Count++;
    }

    [Fact]
    public void InteractTakesThenUsesOrDropsBeforeTheInteractable()
    {
        Do("click Start", "wait 0.1");
        var player = Get<PlayerManager>("Player");
        var takeable = new Takeable();
        var interactable = new Interactable();
        player.SetInteractable(interactable);
        // Setting the same takeable a second time must not change the trace below.
        player.SetTakeable(takeable);
        player.SetTakeable(takeable);
        // The trace runs take (use not available), use (available), take again, and drop (use
        // unavailable while held). The interactable is never reached while a takeable is set.
        player.Interact();
        takeable.UseAvailable = true;
        player.Interact();
        player.Interact();
        takeable.UseAvailable = false;
        player.Interact();
        Assert.Equal("take use take drop ", takeable.Calls);
        Assert.Equal(0, interactable.Count);
        // With the takeable removed, Interact falls through to the interactable.
        player.RemoveTakeable(takeable);
        player.Interact();
        Assert.Equal(1, interactable.Count);
        player.ClearInteractable();
        player.Interact();
        Assert.Equal(1, interactable.Count);
        var other = new Takeable();
        player.SetTakeable(takeable);
        player.Interact();
        takeable.UseAvailable = true;
        // The first takeable is still held, so the next Interact uses it and the newly set one
        // gets no calls.
        player.SetTakeable(other);
        player.Interact();
        Assert.Equal("take use take drop take use ", takeable.Calls);
        Assert.Equal("", other.Calls);
    }

    [Fact]
    public void TheMoverClampsTheSpeedAndHoldsTheTetherWhenItHasALength()
    {
        NewGame();
        var body = Get<Rigidbody>("Player");
        var player = Get<PlayerManager>("Player");
        body.linearVelocity = new Vector3(20, 0, 0);
        // A starting speed of 20 comes out between 14 and 15 after one move, so the mover clamps
        // the speed.
        Do("move 1 0");
        Assert.InRange(body.linearVelocity.magnitude, 14f, 15f);
        player.IsAnchored = true;
        // The player starts 7 units from the anchor with a limit of 5, so the tether must pull it
        // back to 5.
        player.AnchorPosition = At("Player") - new Vector3(7, 0, 0);
        player.MaxAnchorDistance = 5;
        body.linearVelocity = new Vector3(3, 0, 4);
        Do("stop");
        Assert.Equal(5f, Vector3.Distance(At("Player"), player.AnchorPosition), 2);
        // The radial part (x) of the velocity is removed, while the tangential part (z, set to 4)
        // stays above 3.
        Assert.Equal(0f, body.linearVelocity.x, 3);
        Assert.True(body.linearVelocity.z > 3f);
        // With MaxAnchorDistance at 0 no tether applies, so a body 9 units away stays at about 9.
        player.MaxAnchorDistance = 0;
        body.position = player.AnchorPosition + new Vector3(9, 0, 0);
        Do("wait 0.02");
        Assert.InRange(Vector3.Distance(At("Player"), player.AnchorPosition), 8.9f, 9.1f);
    }

    [Fact]
    public void AnExplosionPushesEachLooseBodyOnceByTagAndNotThroughObstacles()
    {
        Do("click Start", "wait 0.1");
        Rigidbody Body(float x, int colliders)
        {
            var go = new GameObject("Body");
            go.transform.position = new Vector3(x, 50, 0);
            for (int i = 0; i < colliders; i++) go.AddComponent<BoxCollider>();
            var body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            return body;
        }
        var explosion = new GameObject("Blast").AddComponent<PhysicsExplosion>();
        explosion.transform.position = new Vector3(0, 50, 0);
        explosion.randomTorque = 0;
        // Left has two colliders, yet it gets the same push as right, so each body is pushed once
        // and not once per collider. The kinematic body gets no velocity.
        Rigidbody right = Body(2, 1), left = Body(-2, 2), still = Body(0.5f, 1);
        still.isKinematic = true;
        void Explode()
        {
            // Resetting right and left makes each blast measurable on its own; still is kinematic
            // and never moves.
            foreach (var b in new[] { right, left }) b.linearVelocity = Vector3.zero;
            explosion.ExplodeHere();
        }
        Explode();
        Assert.True(right.linearVelocity.x > 1f);
        Assert.Equal(-right.linearVelocity.x, left.linearVelocity.x, 3);
        Assert.Equal(Vector3.zero, still.linearVelocity);
        // Only bodies tagged with requiredTag are pushed, so left stays at zero.
        explosion.requiredTag = "Box";
        right.gameObject.tag = "Box";
        Explode();
        Assert.True(right.linearVelocity.x > 1f);
        Assert.Equal(Vector3.zero, left.linearVelocity);
        explosion.requiredTag = "";
        explosion.respectObstacles = true;
        explosion.obstacleLayers = 1 << 8;
        var wall = new GameObject("Wall") { layer = 8 };
        // The wall sits between the blast and right, so right is blocked while left is still
        // pushed.
        wall.transform.position = new Vector3(1.2f, 50, 0);
        wall.AddComponent<BoxCollider>().size = new Vector3(0.2f, 3, 3);
        Explode();
        Assert.Equal(Vector3.zero, right.linearVelocity);
        Assert.True(left.linearVelocity.x < -1f);
        // Even with every layer counted as an obstacle, left is still pushed.
        explosion.obstacleLayers = ~0;
        Explode();
        Assert.Equal(Vector3.zero, right.linearVelocity);
        Assert.True(left.linearVelocity.x < -1f);
    }

    [Fact]
    public void TooManyWrongWordsDealANewBoard()
    {
        NewGame();
        GameManager.Instance.SymbolMatchMiniGameEnabled = true;
        OpenComputer();
        Do("click Symbols");
        // With maxMistakes set to 2, the first wrong word keeps the board and the second deals a
        // new one with 20 options.
        SetField(Get<SymbolMatchMiniGame>("Symbols Content"), "maxMistakes", 2);
        string[] Targets() => Enumerable.Range(1, 4).Select(i => Get<TMPro.TMP_Text>($"Target {i}").text).ToArray();
        var targets = Targets();
        var wrong = Find("Options").GetComponentsInChildren<OptionButtonUI>().First(o => !targets.Contains(o.Word)).Word;
        Do("click " + wrong);
        Assert.Equal(targets, Targets());
        Do("click " + wrong);
        Assert.NotEqual(targets, Targets());
        Assert.Equal(20, Find("Options").GetComponentsInChildren<OptionButtonUI>().Length);
    }

    [Fact]
    public void TheWindowManagerTogglesClosesAndRefusesUnknownIds()
    {
        Do("click Start", "wait 0.1");
        var windows = WindowManager.Instance;
        // An undefined window id returns null and logs an error.
        Assert.Null(windows.Open((WindowEnum)7));
        Assert.Contains(Lines, l => l.StartsWith("Error: WindowManager"));
        windows.Toggle(WindowEnum.SECRET_MESSAGE_WINDOW);
        var first = Find("Message Window #1");
        Assert.True(first.activeSelf);
        windows.Toggle(WindowEnum.SECRET_MESSAGE_WINDOW);
        Assert.False(first.activeSelf);
        windows.Toggle(WindowEnum.SECRET_MESSAGE_WINDOW);
        Assert.True(first.activeSelf);
        // Open adds a second instance, and Close hides that newer one while the first stays open.
        windows.Open(WindowEnum.SECRET_MESSAGE_WINDOW);
        windows.Close(WindowEnum.SECRET_MESSAGE_WINDOW);
        Assert.False(Find("Message Window #2").activeSelf);
        Assert.True(first.activeSelf);
        // CloseAll only hides the windows and keeps both, while CloseAll(true) removes them after
        // a frame.
        windows.CloseAll();
        Assert.False(first.activeSelf);
        Assert.Equal(2, windows.Count(WindowEnum.SECRET_MESSAGE_WINDOW));
        windows.CloseAll(true);
        Do("wait 0.02");
        Assert.Equal(0, windows.Count(WindowEnum.SECRET_MESSAGE_WINDOW));
        Assert.Null(Find("Message Window #1"));
    }

    [Fact]
    public void AWireInAPlugOfAnotherColourCountsNothing()
    {
        NewGame();
        int events = 0;
        Get<PlugController>("Plug 2").OnWirePlugged.AddListener(() => events++);
        Get<PlugController>("Plug 2").OnWireUnplugged.AddListener(() => events++);
        Carry(10, 14);
        Assert.False(Get<PlayerManager>("Player").IsAnchored);
        // Interacting anchors the player, but a wire in a plug of another colour raises neither
        // plug event.
        Do("interact");
        Assert.True(Get<PlayerManager>("Player").IsAnchored);
        Assert.Equal(0, events);
    }
}
