// Stand-in for the Wwise sound engine's AkSoundEngine and AkBankManager: plain; each call writes
// a line to the log and plays nothing.
using UnityEngine;

/// <summary>
/// The sound engine.
/// </summary>
public static class AkSoundEngine
{
    /// <summary>
    /// Posts a sound event on an object; returns a playing id.
    /// </summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        Debug.Log("Wwise: PostEvent " + eventName + " on " + Describe(gameObject));
        return 1;
    }

    /// <summary>
    /// Sets a state group's state.
    /// </summary>
    public static void SetState(string stateGroup, string state)
    {
        Debug.Log("Wwise: SetState " + stateGroup + " = " + state);
    }

    /// <summary>
    /// Sets a game parameter on an object.
    /// </summary>
    public static void SetRTPCValue(string name, float value, GameObject gameObject)
    {
        Debug.Log("Wwise: SetRTPCValue " + name + " = " + value + " on " + Describe(gameObject));
    }

    private static string Describe(GameObject gameObject)
    {
        return gameObject == null ? "(none)" : gameObject.name;
    }
}

/// <summary>
/// Loads sound banks.
/// </summary>
public static class AkBankManager
{
    /// <summary>
    /// Loads a bank.
    /// </summary>
    public static void LoadBank(string name, bool decodeBank, bool saveDecodedBank)
    {
        Debug.Log("Wwise: LoadBank " + name);
    }
}
