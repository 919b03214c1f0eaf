/*
 * Searches from the object itself up through its parents and returns the first one with the tag,
 * or null once the root is passed.
 */
using UnityEngine;

public static class Algorithm
{
    public static GameObject GetFirstParentWithTag(GameObject obj, string tag)
    {
        for (Transform current = obj.transform; current != null; current = current.parent)
        {
            if (current.CompareTag(tag))
            {
                return current.gameObject;
            }
        }
        return null;
    }
}
