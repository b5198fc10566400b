/*
 * Builds the cup scene's objects by reflection and logs the Cup's events. The constructor creates
 * TournamentsStorage, UIController, Cup and CupStatisticsView in that order. It then reads the
 * CupView back out of Cup's private _view field and subscribes to every public event on Cup.
 * Create recurses through each type's serialized fields: a GameObject is made inactive, a
 * component is added to a new GameObject so its Awake runs, any other class comes from its
 * parameterless constructor, and an array gets its length from ArrayLengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part of loading the cup scene: creates its objects, so each Awake runs, and sets their
/// serialized fields as the scene file would. Marks (highlights, masks) start hidden.
/// </summary>
public class CupScene
{
    /// <summary>
    /// Keyed by field name; an array field missing from this table makes Create throw
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
    {
        { "_teamsInGroup", 4 },
        { "_firstPlayOffStageMatchViews", 8 },
        { "_secondPlayOffStageMatchViews", 4 },
        { "_quaterFinalMatchViews", 2 },
        { "_finalMatchView", 1 }
    };

    public CupScene()
    {
        Events = new List<string>();
        TournamentsStorage = (TournamentsStorage) Create(typeof(TournamentsStorage), "TournamentsStorage");
        UIController = (UIController) Create(typeof(UIController), "UIController");
        Cup = (Cup) Create(typeof(Cup), "Cup");
        // View is the CupView that Create already built while filling Cup's fields, not a new one.
        View = (CupView) typeof(Cup).GetField("_view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Cup);
        StatisticsView = (CupStatisticsView) Create(typeof(CupStatisticsView), "CupStatisticsView");

        foreach (EventInfo cupEvent in typeof(Cup).GetEvents())
        {
            string eventName = cupEvent.Name;
            // Handlers are added with no target, so Cup's events must be static and of type
            // Action; each handler captures its own event's name.
            cupEvent.AddEventHandler(null, (Action) (() => Events.Add(eventName)));
        }
    }

    public Cup Cup { get; private set; }
    public CupView View { get; private set; }
    public UIController UIController { get; private set; }
    public TournamentsStorage TournamentsStorage { get; private set; }
    public CupStatisticsView StatisticsView { get; private set; }

    /// <summary>
    /// The names of the Cup events fired, in order, until the list is cleared.
    /// </summary>
    public List<string> Events { get; private set; }

    public static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // GetFields returns no private fields of base classes, so only the type's own private
        // [SerializeField] fields are included.
        return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(v => v.IsPublic || v.IsDefined(typeof(SerializeField), false));
    }

    private static object Create(Type type, string name)
    {
        if (type.IsArray)
        {
            Array items = Array.CreateInstance(type.GetElementType(), ArrayLengths[name]);
            for (int i = 0; i < items.Length; i++)
                items.SetValue(Create(type.GetElementType(), name), i);
            return items;
        }
        if (type == typeof(GameObject))
        {
            GameObject mark = new GameObject(name);
            mark.SetActive(false);
            return mark;
        }
        object target = typeof(Component).IsAssignableFrom(type)
            ? new GameObject(name).AddComponent(type)
            : Activator.CreateInstance(type);
        foreach (FieldInfo field in SerializedFields(type))
            field.SetValue(target, Create(field.FieldType, field.Name));
        return target;
    }
}
