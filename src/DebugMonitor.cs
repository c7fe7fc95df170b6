using UnityEngine;
#if UNITY_IPHONE
#elif UNITY_ANDROID
#endif

public class DebugMonitor : Task
{

}
