using UnityEngine;

public class adHocHalt : MonoBehaviour 
{
    public varDB vars;
    public string haltInput;
	// Use this for initialization
	void Start () 
    {
        // Marks the variable "exitable" as 1, falling back to a varDB on the same object when none
        // is assigned.
        if (vars == null) vars = GetComponent<varDB>();
        
        if (vars != null)
        {
            vars.writeDB("exitable", 1);
        }
	}
	
	// Update is called once per frame
	void Update () {}

}
