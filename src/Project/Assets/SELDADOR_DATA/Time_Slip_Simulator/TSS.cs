/*
 * Holds the user-facing status texts and two output helpers. One writes to the Unity console while
 * the debug flag is on. The other writes a prefixed message onto a UILabel found by scene name and
 * cached in a static field.
 */
using UnityEngine;

public static class TSS_MSG
{
    public static UILabel messageLabel;

    /// <summary>
    /// Starts as true, so LogDebugMessage prints until something sets this to false.
    /// </summary>
    public static bool debug = true;

    public static string TSS_WELCOME = "Welcome to the Time Slip Simulator.";

    public static string TSS_BLANK = string.Empty;

    public static string TSS_PRETXT = ">>";

    public static string TSS_ERR_ASCENDING = "Make sure increments get larger.";

    public static string TSS_TIME_SLIP_SAVED = "Time Slip Saved.";

    public static string TSS_CALCULATING = "Calculating run data - please wait.";

    public static string TSS_SUB_EXPIRED = "Your subscription has expired - please renew.";

    public static string TSS_FAIL_LOAD = "Failed to load Time Slip(s).";

    public static string TSS_LOADED = "Time Slip loaded.";

    public static string TSS_INVALID_SUB = "Subscription not valid or expired.";

    public static string TSS_VALIDATING_SUB = "Validating your subscription.";

    public static void LogDebugMessage(string title, string message)
    {
        if (TSS_MSG.debug)
        {
            Debug.Log(title + ": " + message);  
        }
    }

    public static void DisplayMessage(string message, string messageColour)
    {

        // The lookup runs only on the first call; later calls reuse the cached label.
        if(TSS_MSG.messageLabel == null) {
            TSS_MSG.messageLabel = (UILabel) GameObject.Find("MESSAGE_TEXT").GetComponent(typeof(UILabel));  
        }
        // The colour value sits between the prefix and the text with no space, e.g. ">> " +
        // messageColour + "Time Slip Saved.".
        TSS_MSG.messageLabel.text = TSS_MSG.TSS_PRETXT + " " + messageColour + message;
    }
}
