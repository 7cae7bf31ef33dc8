/*
 * Resolves layer names to indices once, in static initializers, and builds raycast bitmasks from
 * them. The masks shift 1 by those indices, so each name must exist in the project's layer
 * settings, since LayerMask.NameToLayer returns -1 for a missing one.
 */
using UnityEngine;

public class Layers
{
    public static int Default = LayerMask.NameToLayer("Default");
    /// <summary>
    /// The names used here are compile-time constants, so these initializers do not depend on
    /// declaration order.
    /// </summary>
    public static int Enemy = LayerMask.NameToLayer(enemy);
    public static int Police = LayerMask.NameToLayer(police);
    public static int People = LayerMask.NameToLayer(people);
    public static int Debris = LayerMask.NameToLayer(debris);
    public static int Empty = LayerMask.NameToLayer(empty);
    public static int Crate = LayerMask.NameToLayer(crate);
    public static int Sand = LayerMask.NameToLayer(sand);
    public static int Floor = LayerMask.NameToLayer(floor);
    public static int RPG = LayerMask.NameToLayer(rpg);
    public static int PlayerCover = LayerMask.NameToLayer(Cover);


    const string enemy = "Enemy";
    const string police = "Police";
    const string debris = "Debris";
    const string empty = "Empty";
    const string crate = "Crate";
    const string sand = "Sand";
    const string floor = "Floor";
    const string rpg = "RPG";
    const string people = "People";
    const string Cover = "PlayerCover";


    public static class Mask
    {
        /// <summary>
        /// Each blocker mask includes every layer except those listed, while Players selects only
        /// Police and People.
        /// </summary>
        public static int BulletBlockers = ~(1 << Layers.Debris);
        public static int PlayerBlockers = ~(1 << Layers.Debris | 1 << Layers.PlayerCover | 1 << Layers.Police);
        public static int EnemyBlockers = ~(1 << Layers.Debris | 1 << Layers.Enemy | 1 << Layers.Crate);
        public static int Players = 1 << Layers.Police | 1 << Layers.People;
    }

}
