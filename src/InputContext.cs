/*
 * Defines the Input context for Entitas with three component slots, of which only Intersection
 * gets typed accessors here. SetIntersection creates the entity that carries the intersection
 * point list and the last point, and it refuses a second one. intersectionEntity finds that entity
 * again through a matcher that is built once and cached.
 */
using System.Collections.Generic;
using Entitas;
using iSlash;

public sealed class InputAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public InputAttribute() : base("Input") {
    }
}

public sealed partial class InputContext : Context<InputEntity> {

    /// <summary>
    /// Passes the slot count, a first creation index of 0, names and types for debugging, and a
    /// SafeAERC per entity, which checks that each owner retains and releases an entity only once.
    /// </summary>
    public InputContext() : base(InputComponentsLookup.TotalComponents, 0, new ContextInfo("Input", InputComponentsLookup.componentNames, InputComponentsLookup.componentTypes), (entity) => new SafeAERC(entity)) {
    }

    /// <summary>
    /// Returns null when no entity has Intersection, and throws when more than one does.
    /// </summary>
    public InputEntity intersectionEntity { get { return GetGroup(InputMatcher.Intersection).GetSingleEntity(); } }

    public InputEntity SetIntersection(List<IntersectionPoint> newIntList, IntersectionPoint newLastPoint) {
        if (intersectionEntity != null) {
            // Refuses a second entity so that intersectionEntity keeps resolving to a single one.
            throw new EntitasException("Could not set Intersection!\n" + this + " already has an entity with IntersectionComponent!",
                "You should check if the context already has a intersectionEntity before setting it or use context.ReplaceIntersection().");
        }
        var entity = CreateEntity();
        entity.AddIntersection(newIntList, newLastPoint);
        return entity;
    }
}

public sealed partial class InputEntity : Entity {

    public IntersectionComponent intersection { get { return (IntersectionComponent)GetComponent(InputComponentsLookup.Intersection); } }

    public void AddIntersection(List<IntersectionPoint> newIntList, IntersectionPoint newLastPoint) {
        var index = InputComponentsLookup.Intersection;
        // CreateComponent reuses a pooled component for this slot when one is free, so both fields
        // are written every time to overwrite old values.
        var component = CreateComponent<IntersectionComponent>(index);
        component.IntList = newIntList;
        component.LastPoint = newLastPoint;
        AddComponent(index, component);
    }
}

public sealed partial class InputMatcher {

    static IMatcher<InputEntity> _matcherIntersection;
    public static IMatcher<InputEntity> Intersection { get { return Get(ref _matcherIntersection, InputComponentsLookup.Intersection); } }

    static IMatcher<InputEntity> Get(ref IMatcher<InputEntity> cache, int index) {
        if (cache == null) {
            // Built once per slot and cached; componentNames lets the matcher print slot names
            // instead of indices.
            var matcher = (Matcher<InputEntity>)Matcher<InputEntity>.AllOf(index);
            matcher.componentNames = InputComponentsLookup.componentNames;
            cache = matcher;
        }
        return cache;
    }
}

/// <summary>
/// Component indices for the Input context, in the order of componentNames and componentTypes.
/// </summary>
public static class InputComponentsLookup {

    public const int Clean = 0;
    public const int Input = 1;
    public const int Intersection = 2;

    public const int TotalComponents = 3;

    public static readonly string[] componentNames = {
        "Clean",
        "Input",
        "Intersection"
    };

    public static readonly System.Type[] componentTypes = {
        typeof(CleanComponent),
        typeof(InputComponent),
        typeof(IntersectionComponent)
    };
}

/// <summary>
/// No Input component has an event, so there is no event system to add.
/// </summary>
public sealed class InputEventSystems : Feature {

    public InputEventSystems(Contexts contexts) {
    }
}
