/*
 * Load states an ad moves through, from none to loaded or to error.
 */
using UnityEngine;

internal enum AdsState
{
    None = 0,
    Created = 1,
    Loading = 2,
    Loaded = 3,
    Error = 4
}
