using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unified Android and iOS 9 Tenjin Interface
/// </summary>
public static class Tenjin {

    // CREATION
    #region Creation
    #pragma warning disable 0618
    private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();
    	
	public static BaseTenjin getInstance(string apiKey)
	{
        if (!_instances.ContainsKey(apiKey))
        {
            _instances.Add(apiKey, createTenjin(apiKey, null));
        }

        return _instances[apiKey];
	}

    public static BaseTenjin getInstance(string apiKey, string sharedSecret)
    {
        string instancesKey = apiKey + "." + sharedSecret;
        if (!_instances.ContainsKey(instancesKey))
        {
            _instances.Add(instancesKey, createTenjin(apiKey, sharedSecret));
        }

        return _instances[instancesKey];
    }

    private static BaseTenjin createTenjin(string apiKey, string sharedSecret)
    {
        GameObject tenjinObject = new GameObject("Tenjin");
        tenjinObject.hideFlags = HideFlags.HideAndDontSave;
        UnityEngine.Object.DontDestroyOnLoad(tenjinObject);

        BaseTenjin tenjin = null;
#if UNITY_ANDROID && !UNITY_EDITOR
        tenjin = tenjinObject.AddComponent<AndroidTenjin>();
        
#elif UNITY_IPHONE && !UNITY_EDITOR
        tenjin = tenjinObject.AddComponent<iOSTenjin>();

#else
        tenjin = tenjinObject.AddComponent<BaseTenjin>();
#endif

        if (sharedSecret != null)
        {
            tenjin.Init(apiKey, sharedSecret);
        }
        else
        {
            tenjin.Init(apiKey);
        }

        return tenjin;
    }
    #pragma warning restore 0618
	#endregion
	
	public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);
}
