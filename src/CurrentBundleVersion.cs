/*
 * Holds the bundle version string as a single read-only constant.
 */
using UnityEngine;

public static class CurrentBundleVersion {
 
    public static readonly string version = "1.0.0";
   
}
