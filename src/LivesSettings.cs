/*
 * Resource-based settings asset that holds the starting number of lives and the symbol placed
 * before the lives text.
 */
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[ResourceSingleton("Assets/Resources/Settings")]
public class LivesSettings : ResourceSingleton<LivesSettings>
{
    // Inspector view variables
    [SerializeField] private int _initialAmount;
    [SerializeField] private string _symbol;

    // Public variables
    public int InitialAmount
    {
        get { return _initialAmount; }
        set { _initialAmount = value; }
    }

    // Public variables
    public string Symbol
    {
        get { return _symbol; }
        set { _symbol = value; }
    }
}
