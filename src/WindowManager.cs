/*
 * Opens, tracks and closes UI windows built from a serialized catalog of prefabs keyed by
 * WindowEnum. Each opened copy is parented under windowsRoot and stored in a per-id list, and
 * Close, Toggle and BringToFront act on the newest live copy that TryGet returns. A window's
 * Destroyed event removes it from its list, and TryGet also prunes entries Unity already reports
 * as destroyed. Ids whose config disallows multiples reuse the existing copy instead of
 * instantiating again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    public static WindowManager Instance { get; private set; }

    [Header("Root для окон (обычно внутри Canvas)")]
    [SerializeField] private Transform windowsRoot;

    [Header("Каталог доступных окон")]
    [SerializeField] private List<WindowConfig> catalog = new List<WindowConfig>();

    [Serializable]
    public class WindowConfig
    {
        public WindowEnum id;
        public UIWindow prefab;
        public bool allowMultiple;
    }

    private readonly Dictionary<WindowEnum, List<UIWindow>> _instances = new Dictionary<WindowEnum, List<UIWindow>>();

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        // Without an assigned root, windows are created as children of this manager's transform.
        if (!windowsRoot) windowsRoot = transform;
    }

    public UIWindow Open(WindowEnum id)
    {
        // Find returns the first catalog entry with this id, so later entries with the same id are
        // never used.
        var cfg = catalog.Find(c => c.id == id);
        if (cfg == null)
        {
            Debug.LogError($"WindowManager: нет конфигурации окна с id='{id}'.", this);
            return null;
        }

        // 1. Если окно уже есть и запрещено дублирование → просто открываем и выносим вперёд
        if (!cfg.allowMultiple && TryGet(id, out var existing))
        {
            if (!existing.gameObject.activeSelf)
                existing.gameObject.SetActive(true);
            existing.BringToFront();
            return existing;
        }

        // 2. Иначе создаём новую копию префаба
        var inst = Instantiate(cfg.prefab, windowsRoot);
        // Count is read before Register, so with two live copies the new one gets the suffix #3.
        inst.name = cfg.allowMultiple
            ? $"{cfg.prefab.name} #{Count(id) + 1}"
            : cfg.prefab.name;

        Register(id, inst);
        // Subscribing here keeps the per-id list in step when the window is destroyed from
        // elsewhere.
        inst.Destroyed += OnWindowDestroyed;
        inst.Open();

        return inst;
    }

    public void Close(WindowEnum id)
    {
        if (TryGet(id, out var w)) w.Close();
    }

    public void Toggle(WindowEnum id)
    {
        if (TryGet(id, out var w))
        {
            if (w.gameObject.activeSelf) w.Close();
            else
            {
                // A hidden window is reactivated and raised without calling Open again, unlike a
                // freshly created instance.
                w.gameObject.SetActive(true);
                w.BringToFront();
            }
        }
        else
        {
            Open(id);
        }
    }

    /// Берёт **последний** экземпляр данного окна.
    public bool TryGet(WindowEnum id, out UIWindow window)
    {
        window = null;
        if (_instances.TryGetValue(id, out var list))
        {
            // Destroyed Unity objects compare equal to null, so this drops stale entries before
            // the newest one is picked.
            list.RemoveAll(i => i == null);
            if (list.Count > 0)
            {
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    var w = list[i];
                    if (w != null)
                    {
                        window = w;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public int Count(WindowEnum id)
    {
        // Unlike TryGet, this filters out destroyed entries without removing them from the list.
        if (!_instances.TryGetValue(id, out var list)) return 0;
        // учитываем «живых» (не уничтоженных) инстансов
        return list.FindAll(w => w != null).Count;
    }

    public void BringToFront(WindowEnum id)
    {
        if (TryGet(id, out var w)) w.BringToFront();
    }

    /// Закрыть/уничтожить **все** окна.
    public void CloseAll(bool destroy = false)
    {
        foreach (var kv in _instances)
        {
            foreach (var w in kv.Value)
            {
                if (w == null) continue;
                if (destroy) Destroy(w.gameObject);
                else w.Close();
            }
        }
        // Only the destroy path clears the registry; closed windows stay registered, so TryGet can
        // still return them.
        if (destroy) _instances.Clear();
    }

    private void Register(WindowEnum id, UIWindow inst)
    {
        if (!_instances.TryGetValue(id, out var list))
        {
            list = new List<UIWindow>();
            _instances[id] = list;
        }
        list.Add(inst);
    }

    private void OnWindowDestroyed(UIWindow w)
    {
        foreach (var kv in _instances)
        {
            // Open registers each instance under one id only, so the search stops at the first
            // list that contained it.
            if (kv.Value.Remove(w)) break;
        }
    }
}
