using System.Collections.Generic;
using UnityEngine;
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Asset listing the bike skins and the bike material that shows the chosen one.
/// </summary>
[ResourceSingleton("Assets/Resources/Settings")]
public class VehicleSkinCollection : ResourceSingleton<VehicleSkinCollection>
{
    [SerializeField] private List<VehicleSkinItem> _vehicleSkinItems;
    [SerializeField] private Material _vehicleMaterial;

    public List<VehicleSkinItem> VehicleSkinItems { get { return _vehicleSkinItems; } }

    public Material VehicleMaterial { get { return _vehicleMaterial; } }
}
