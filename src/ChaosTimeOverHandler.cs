using UnityEngine;

using Client;

/// <summary>
/// Shows the time-over result with DefeatGuideHandler's behaviour unchanged.
/// </summary>
public class ChaosTimeOverHandler : DefeatGuideHandler
{

}
