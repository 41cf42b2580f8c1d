/*
 * Holds the game's content in lists that the scene fills, each with a lookup by ID, name or type.
 * The serializable classes below are the list entries, each pairing a key with its prefab, data or
 * texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's content; the scene fills the lists and scripts look entries up by name or type.
/// </summary>
public class Database : Singleton<Database>
{
    public List<ShipObject> Ships = new List<ShipObject>();
    public List<GunObject> Guns = new List<GunObject>();
    public List<ProjectileObject> Projectiles = new List<ProjectileObject>();
    public List<FlagObject> Flags = new List<FlagObject>();

    /// <summary>
    /// List.Find returns the first match, or null when no entry has that ID; the other lookups
    /// behave the same way.
    /// </summary>
    public ShipObject GetShip(string id)
    {
        return Ships.Find(s => s.ID == id);
    }

    public GunObject GetGun(string name)
    {
        return Guns.Find(g => g.Name == name);
    }

    public ProjectileObject GetProjectile(ProjectileType type)
    {
        return Projectiles.Find(p => p.Type == type);
    }

    public FlagObject GetFlag(string name)
    {
        return Flags.Find(f => f.Name == name);
    }
}

[Serializable]
public class ShipObject
{
    public string ID;
    public GameObject Prefab;
    public ShipDataObject ShipData;
    /// <summary>
    /// Extra data for enemies; GameScene keeps the tank's gun slots in ShipData and its stats here.
    /// </summary>
    public ShipDataObject EnemyData;
}

[Serializable]
public class GunObject
{
    public string Name;
    public GameObject Prefab;
    public ProjectileType Projectile;
    public GunInfo Info;
}

[Serializable]
public class ProjectileObject
{
    public ProjectileType Type;
    public GameObject Shell;
}

[Serializable]
public class FlagObject
{
    public string Name;
    public Texture Texture;
}
