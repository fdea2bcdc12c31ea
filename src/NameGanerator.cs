/*
 * Shows one randomly chosen name from each array in the left and right text fields when the scene
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameGanerator : MonoBehaviour
{
	public Text nameTextFieldLeft;
	public Text nameTextFieldRight;
	public string[] nameArray1 = new string[] { "GEORGE", "KYLE", "VENESSA", "MARTHA", "YVETTE" };
	public string[] nameArray2 = new string[] { "NASH", "RICK", "ROSIE", "TOM", "XAVIER" };

	void Start()
	{
		CreateNewName();

	}



	public void CreateNewName()
	{
		// The int overload of Random.Range excludes the upper bound, so every index is valid.
		nameTextFieldLeft.text =  nameArray1[Random.Range(0, nameArray1.Length)]; 
		nameTextFieldRight.text = nameArray2[Random.Range(0, nameArray2.Length)];



	 
	}



}
