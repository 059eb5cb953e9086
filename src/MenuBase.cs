/*
 * Base for menu components: it holds a flag that subclasses set once their controls are filled,
 * and a helper that refills a dropdown's options and selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBase : MonoBehaviour {
	protected bool UiInited;

	public MenuBase()
	{
		
	}
	
	public void initDropDown(Dropdown d, string[] s, int initIndex)
	{
		d.options.Clear();
		
		foreach(var option in s)
		{
			d.options.Add(new Dropdown.OptionData(){text = option});
		}
		
		d.value = initIndex;
	}
	
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
