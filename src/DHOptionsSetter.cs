/*
 * Copies option values from the variable store into the text and audio components when notified
 * with 'setOptions', and forwards 'skipToNextChoice' to the user interface. Every other key goes
 * to the base receiver. The component references are taken from the logistics object in Start, so
 * 'setOptions' does nothing until Start has filled them.
 */
using UnityEngine;

public class DHOptionsSetter : notifyReceiver
{
    private visualsBase viz;
    private audioBase   aud;

    private varDB      vars;

	// Use this for initialization
	void Start () 
    {
        initReceiver();
        if (logistics != null) 
        {
            vars = logistics.memory;
            viz  = logistics.userInterface;
            aud  = logistics.soundHandler;
        }
	}
	// Update is called once per frame
	void Update () 
    {
	}

    protected float getVal(string key)
    {
        float f;
        // TryParse leaves 0 when the stored text is not a number, so missing or malformed options
        // read as 0.
        float.TryParse(vars.readDB(key), out f);
        return f;
    }

    override public void onNotify(string key, string value)
    {
        if (key == "setOptions")
        {
            Debug.Log("Received setOptions");


            if (vars != null)
            {
                if (viz != null)   viz.setTexts[0].buildDelay = (int)getVal("textDelay");
                // Stored values are divided by 100, so a stored 75 becomes a volume of 0.75.
                if (aud != null)   aud.musicVolume            = getVal("musicVolume") / 100.0f;
                if (aud != null)   aud.effectVolume           = getVal("sfxVolume") / 100.0f;

                if (aud != null)   aud.enforceVolumes();
            }
        } else if (key == "skipToNextChoice")
        {
            viz.specialOptions("skipToNextChoice", string.Empty);
        } else
        {
            base.onNotify(key, value);
        }
    }
}
