/*
 * Fills the quality, resolution and full-screen controls from the current engine settings and
 * applies the user's changes back to the screen. Start fills all controls while UiInited is false
 * and then sets it. _InUIUpdate is raised during each fill, so callbacks fired by setting a
 * control's value do not resize the window. Resolution and full-screen choices share
 * _CurrentResolution and _FullScreen, and a change to either reapplies both through
 * UpdateResolution.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuSystemGraphics : MenuBase {
    /// <summary>
    /// A width and height pair ordered by width, then height: 1280x720 sorts before 1280x1024,
    /// which sorts before 1920x1080.
    /// </summary>
    private class ResolutionStorage {
        public int width;
        public int height;

        public int CompareTo(ResolutionStorage other)
        {
            if (width == other.width)
            {
                return height.CompareTo(other.height);
            }
            return width.CompareTo(other.width);
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }

    public List<Dropdown> ResolutionDropDowns = new List<Dropdown>();
    public List<Dropdown> QualityDropdowns    = new List<Dropdown>();
    public List<Toggle>   FullScreenToggles   = new List<Toggle>();

    /// <summary>
    /// Distinct resolutions sorted ascending; dropdown indices map straight into this list.
    /// </summary>
    private List<ResolutionStorage> allResolutions = new List<ResolutionStorage>();
    private ResolutionStorage _CurrentResolution;

    private bool _FullScreen = true;

    private bool _InUIUpdate = false;
	
    public void initQualityDropDowns() 
    {
        foreach (var d in QualityDropdowns)
        {
            initDropDown(d, QualitySettings.names, QualitySettings.GetQualityLevel());    
        }
    }

    public void SetQualityIndex(int i)
    {
        if (UiInited)
        {
            Debug.Log("Quality Settings set: " + i);
            if (i != QualitySettings.GetQualityLevel()) QualitySettings.SetQualityLevel(i);
        }
    }


    void addResolution(ResolutionStorage resolution)
    {
        // Only width and height are kept, so reported modes that differ only in refresh rate
        // collapse into one entry.
        if (allResolutions.FindIndex(r => r.width == resolution.width && r.height == resolution.height) < 0)
        {
            allResolutions.Add(resolution);
        }
    }

    void fillAllResolutions()
    {
        allResolutions.Clear();
        //Fill all resolutions.
        foreach (var r in Screen.resolutions)
        {
            addResolution(new ResolutionStorage(){width = r.width, height = r.height});
        }

        allResolutions.Sort((a, b) => a.CompareTo(b));
    }

    int getResolutionIndex(ResolutionStorage resolution)
    {
        // Returns -1 when no entry matches.
        return allResolutions.FindIndex(r => r.CompareTo(resolution) == 0);
    }

    protected void updateResolutionDropDowns()
    {
        _InUIUpdate = true;
        fillAllResolutions();

        List<string> resString = new List<string>();

        foreach (var rs in allResolutions)
        {
            resString.Add(rs.ToString());
        }

        // The screen's current resolution becomes the selection that each dropdown opens on.
        _CurrentResolution = new ResolutionStorage(){width = Screen.currentResolution.width, height = Screen.currentResolution.height};

        int index = getResolutionIndex(_CurrentResolution);

        foreach (var d in ResolutionDropDowns)
        {
            initDropDown(d, resString.ToArray(), index);
        }
        _InUIUpdate = false;
    }

    protected void UpdateFullScreenToggles()
    {
        _InUIUpdate = true;
        _FullScreen = Screen.fullScreen;
        foreach (var f in FullScreenToggles)
        {
            f.isOn = Screen.fullScreen;
        }
        _InUIUpdate = false;
    }

    protected void UpdateResolution()
    {
        if (_InUIUpdate) return;
        Screen.SetResolution(_CurrentResolution.width, _CurrentResolution.height, _FullScreen);
    }

    public void SetResolution(int i)
    {
        if (_InUIUpdate) return;

        Debug.Log("Set resolution asked index: " + i);
        // Out-of-range indices and calls made before Start finishes are ignored.
        if (UiInited && i >= 0 && i < allResolutions.Count) 
        {
            _CurrentResolution = allResolutions[i];
            Debug.Log("Resolution set: " + _CurrentResolution.ToString());
            UpdateResolution();
        }
    }

    public void SetFullScreen(bool setOn)
    {
        Debug.Log("SetFullscreen: " + setOn);
        // The log runs before the guard, so toggle changes made while filling the controls are
        // logged too.
        if (_InUIUpdate) return;
        _FullScreen = setOn;
        UpdateResolution();
    }

	void Start () 
    {
        // UiInited stays false while the dropdowns are filled, so SetQualityIndex and
        // SetResolution ignore any callbacks that filling triggers.
        UiInited = false;

        initQualityDropDowns();
        updateResolutionDropDowns();
        UpdateFullScreenToggles();

        UiInited = true;
	}

}
