/*
 * Extension that returns the InsertTypeAdHub component on the same object as the AdManager, or
 * null when the manager is null.
 */
using UnityEngine;

public static class AdManagerExtensionInsertTypeAdHub
{
    public static InsertTypeAdHub GetInsertTypeAdHub(this AdManager admanager)
    {
        if (admanager == null)
            return null;
        return admanager.GetComponent <InsertTypeAdHub>();
    }
}
