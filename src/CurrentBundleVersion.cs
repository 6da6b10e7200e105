/*
 * Holds the bundle version as a single static read-only string.
 */
using UnityEngine;

public static class CurrentBundleVersion
{
    public static readonly string version = "1.02";
}
