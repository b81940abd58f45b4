using UnityEngine;

[System.Serializable]
public class TSS_Sim_Interface : MonoBehaviour
{
    public GameObject buttonPanel;
    float buttonPanelX;       //buttonPanel x position
    float buttonPanelY;       //buttonPanel y position
    float moveToX = 5000;     //value to move the button x position to move the button off screen
    float moveToY = 5000;     //value to move the button y position to move the button off screen

    //Define Button objects
    private GameObject cameraModeButton;
    private GameObject vehicleButton;
    private GameObject interfaceButton;


    public virtual void  Start ()
    {
        buttonPanelX = buttonPanel.transform.position.x;       //buttonPanel x position
        buttonPanelY = buttonPanel.transform.position.y;       //buttonPanel y position

        //Setup the dialog buttons
        cameraModeButton = GameObject.Find("CAMERA_MODE_Button");
        vehicleButton = GameObject.Find("VEHICLE_Button");
        interfaceButton = GameObject.Find("INTERFACE_Button");

    }

    /// <summary>
    /// Every UIButton under buttonPanel takes the given state first, and only then are the skip
    /// button and the three camera mode buttons forced back on. Reversing that order would let the
    /// loop disable them again. This relies on Start having found all three buttons; a missing one
    /// throws here.
    /// </summary>
    public virtual void EnableButtonPanel(bool state, UIButton skipButton) 
    {
        Component[] buttonList;

        //Go through the button panel list of buttons and enable or disable based upon state
        buttonList = buttonPanel.GetComponentsInChildren(typeof(UIButton));
        foreach (UIButton button in buttonList)
            button.isEnabled = state;

        //Override the state if the button is the "Skip/Show" button
        skipButton.isEnabled = true;

        //enable the three camera mode buttons so they can still be selected
        ((UIButton)cameraModeButton.GetComponent(typeof(UIButton))).isEnabled = true;
        ((UIButton)vehicleButton.GetComponent(typeof(UIButton))).isEnabled = true;
        ((UIButton)interfaceButton.GetComponent(typeof(UIButton))).isEnabled = true;
        

    }

    /// <summary>
    /// Hiding moves each button's x to moveToX and leaves y and z alone. Showing restores
    /// GetInitialX, not the position saved by StoreCurrentPos. Every UIButton under the panel, and
    /// the skip button, needs a TSS_Button_Position component.
    /// </summary>
    public virtual void ShowButtonPanel(bool state, UIButton skipButton)
    {
        Component[] buttonList;
        Vector3 buttonPos;

        //Go through the button panel list of buttons and re-position the button x location based upon the state of 'show'
        buttonList = buttonPanel.GetComponentsInChildren(typeof(UIButton));
        foreach (UIButton button in buttonList)
            if (!state)
            {
                //set all the other buttons to move off the screen
                button.gameObject.GetComponent<TSS_Button_Position>().StoreCurrentPos();  //store the position of where the button is now
                buttonPos = button.gameObject.transform.position;
                buttonPos.x = moveToX;                                                    //move the button off screen
                button.gameObject.transform.position = buttonPos;
            }
            else
            {
                //set all the other buttons to their original position
                buttonPos = button.gameObject.transform.position;
                buttonPos.x = button.gameObject.GetComponent<TSS_Button_Position>().GetInitialX();
                button.gameObject.transform.position = buttonPos;
            }

        //move the skip button back to its original x position
        buttonPos = skipButton.gameObject.transform.position;
        buttonPos.x = skipButton.gameObject.GetComponent<TSS_Button_Position>().GetInitialX();
        skipButton.gameObject.transform.position = buttonPos;

    }

    public virtual void EnableButton(bool state, string buttonName)
    {
        UIButton tempButton;

        //Locate the button and enable or disable it
        tempButton = GameObject.Find(buttonName).GetComponent(typeof(UIButton)) as UIButton;
        tempButton.isEnabled = state;
    }

    public virtual void Main ()
    {
    }
}
