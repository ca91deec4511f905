/*
 * Word-matching minigame in which the player clicks every target word among a shuffled grid of
 * look-alike options. Each enable checks GameManager.SymbolMatchMiniGameEnabled and either shows
 * the content and starts a round or hides it behind a lock image; disabling destroys the spawned
 * buttons. StartGame picks distinct random targets, pads the options with mutated variants of each
 * target and then random words, shuffles them and spawns buttons whose Clicked events reach
 * OnOptionClicked. Finding all targets opens the last door and a win window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SymbolMatchMiniGame : MonoBehaviour
{
    [Header("Params")]
    [SerializeField] private int totalOptions = 20;
    [SerializeField] private int targetsCount = 4;
    /// <summary>
    /// Both ends are inclusive: GenerateWord draws lengths with Next(x, y + 1), so (3, 6) gives 3
    /// to 6 characters.
    /// </summary>
    [SerializeField] private Vector2Int wordLengthRange = new Vector2Int(3, 6);
    [SerializeField] private bool useHebrew = true;
    [SerializeField] private bool rtl = true;

    [Header("Layout")]
    [SerializeField] private Sprite _lockSprite;
    private Image _lockImage;
    private Image _contentImage;
    private Color _baseContentColor;
    [SerializeField] private Transform optionsGridParent;
    [SerializeField] private OptionButtonUI optionPrefab;
    [SerializeField] private AudioClip _wrongAnswerAudioClip;

    [Header("Feedback")]
    [SerializeField] private int maxMistakes = 999;

    [SerializeField] private TMP_Text[] targetLabels;

    private readonly List<OptionButtonUI> _spawned = new List<OptionButtonUI>();

    private HashSet<string> _targets;
    private HashSet<string> _found;
    private int _mistakes;

    private void Awake()
    {
        _contentImage = gameObject.GetComponent<Image>();
        _baseContentColor = _contentImage.color;
    }

    private void OnEnable()
    {
        if (GameManager.Instance.SymbolMatchMiniGameEnabled)
        {
            GameAvaiable();
            StartGame();
        }
        else
        {
            GameNotAvaiable();
        }
    }

    private void OnDisable()
    {
        Cleanup();
    }

    public void StartGame()
    {
        // Removes the buttons of a previous round, which matters when a restart after too many
        // mistakes calls this directly.
        Cleanup();

        _found = new HashSet<string>();
        _mistakes = 0;

        var rng = new System.Random();

        var targetsSet = new HashSet<string>();
        // The set drops duplicates, so the loop keeps drawing until targetsCount distinct words
        // exist; targetsCount must not exceed the number of distinct words the alphabet and length
        // range can form.
        while (targetsSet.Count < targetsCount)
        {
            string word = GenerateWord(rng, wordLengthRange.x, wordLengthRange.y, useHebrew);
            targetsSet.Add(word);
        }
        _targets = targetsSet;

        // Starts with every target, so all targets are options; a variant equal to an existing
        // word adds nothing.
        var asOptions = new HashSet<string>(targetsSet);
        var targetsList = _targets.ToList();

        for (int ti = 0; ti < targetsList.Count && asOptions.Count < totalOptions; ti++)
        {
            var baseWord = targetsList[ti];
            // With the defaults, 4 targets plus up to 4 variants each reach exactly 20 options;
            // variants lost as duplicates or unchanged words are made up by the random fill below.
            int variantsFromThisTarget = 4;
            for (int v = 0; v < variantsFromThisTarget && asOptions.Count < totalOptions; v++)
            {
                asOptions.Add(MutateWordSimilarTo(baseWord, rng, useHebrew, wordLengthRange));
            }
        }

        while (asOptions.Count < totalOptions)
        {
            asOptions.Add(GenerateWord(rng, wordLengthRange.x, wordLengthRange.y, useHebrew));
        }

        var optionsList = asOptions.ToList();
        Shuffle(optionsList, rng);

        for (int i = 0; i < targetLabels.Length; i++)
        {
            // Labels past the number of targets are hidden.
            if (i < targetsList.Count)
            {
                var lbl = targetLabels[i];
                lbl.isRightToLeftText = rtl;
                lbl.alignment = rtl ? TextAlignmentOptions.Right : TextAlignmentOptions.Left;
                lbl.text = targetsList[i];
                lbl.gameObject.SetActive(true);
            }
            else
            {
                targetLabels[i].gameObject.SetActive(false);
            }
        }

        foreach (var opt in optionsList.Take(totalOptions))
        {
            var ui = Instantiate(optionPrefab, optionsGridParent);
            ui.Setup(opt, rtl);
            ui.IsCorrect = _targets.Contains(opt);
            ui.Clicked += OnOptionClicked;
            _spawned.Add(ui);
        }
    }

    private void GameNotAvaiable()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        if (!_lockImage)
        {
            // Created on first need and reused on later visits while the game is unavailable.
            _lockImage = UIHelpers.CreateImage(transform as RectTransform, _lockSprite, new Vector2(0, 50), new Vector2(128, 128), true);
        }
        _lockImage.gameObject.SetActive(true);
        _contentImage.color = new Color32(255, 0, 0, 180);
    }

    private void GameAvaiable()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        if (_lockImage)
            _lockImage.gameObject.SetActive(false);
        _contentImage.color = _baseContentColor;
    }

    private void Cleanup()
    {
        foreach (var s in _spawned)
        {
            if (s)
            {
                Destroy(s.gameObject);
            }
        }
        _spawned.Clear();
    }

    private void OnOptionClicked(OptionButtonUI ui)
    {
        // A consumed button is ignored entirely, with no sound and no mistake counted.
        if (ui.IsConsumed) return;

        var audioSource = GameManager.Instance.CurrentComputer.GetComponent<AudioSource>();
        if (ui.IsCorrect)
        {
            ui.SetCorrect();
            _found.Add(ui.Word);

            // _found counts distinct words, so the round ends once each of the targetsCount
            // targets has been clicked.
            if (_found.Count >= targetsCount)
            {
                GameManager.Instance.OpenLastDoor();
                WindowManager.Instance.Open(WindowEnum.SYMBOL_MINIGAME_WIN_WINDOW);
            }
        }
        else
        {
            _mistakes++;
            ui.SetWrongTemp(0.25f);
            SoundUtils.PlayOneShot(audioSource, _wrongAnswerAudioClip);

            if (_mistakes >= maxMistakes)
            {
                // Restarts with fresh targets and options rather than resetting only the mistake
                // count.
                StartGame();
            }
        }
    }

    private static string GenerateWord(System.Random rng, int minLen, int maxLen, bool hebrew)
    {
        int len = rng.Next(minLen, maxLen + 1);
        var sb = new StringBuilder(len);
        if (hebrew)
        {
            for (int i = 0; i < len; i++)
            {
                // The upper bound is exclusive, so codes run from 0x05D0 through 0x05EA.
                int code = rng.Next(0x05D0, 0x05EB);
                sb.Append((char)code);
            }
        }
        else
        {
            const string Glyphs = "ΔЖЖΨϟЯΛЙФЩѪѬѲӜҔҖӁҨӴӘӇӃ";
            for (int i = 0; i < len; i++)
            {
                sb.Append(Glyphs[rng.Next(Glyphs.Length)]);
            }
        }
        return sb.ToString();
    }

    private static string MutateWordSimilarTo(string src, System.Random rng, bool hebrew, Vector2Int lenRange)
    {
        var chars = src.ToCharArray().ToList();
        // op picks one of four edits; if that edit's length condition fails, the word comes back
        // unchanged.
        int op = rng.Next(4);

        if (op == 0 && chars.Count > 0)
        {
            int i = rng.Next(chars.Count);
            chars[i] = RandomChar(rng, hebrew);
        }
        else if (op == 1 && chars.Count < lenRange.y)
        {
            int i = rng.Next(chars.Count + 1);
            chars.Insert(i, RandomChar(rng, hebrew));
        }
        else if (op == 2 && chars.Count > lenRange.x)
        {
            int i = rng.Next(chars.Count);
            chars.RemoveAt(i);
        }
        else if (op == 3 && chars.Count >= 2)
        {
            // i is at most Count − 2, so i + 1 stays in range; "abc" with i = 1 becomes "acb".
            int i = rng.Next(chars.Count - 1);
            (chars[i], chars[i + 1]) = (chars[i + 1], chars[i]);
        }

        return new string(chars.ToArray());
    }

    private static char RandomChar(System.Random rng, bool hebrew)
    {
        if (hebrew)
            return (char)rng.Next(0x05D0, 0x05EB);
        const string Glyphs = "ΔЖЖΨϟЯΛЙФЩѪѬѲӜҔҖӁҨӴӘӇӃ";
        return Glyphs[rng.Next(Glyphs.Length)];
    }

    private static void Shuffle<T>(IList<T> list, System.Random rng)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Fisher–Yates: j is drawn from 0 to i inclusive, which gives every ordering an equal
            // chance with a uniform generator.
            int j = rng.Next(i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }
}
