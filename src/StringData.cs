/*
 * Empty data class with a parameterless constructor and no state.
 */
using UnityEngine;

public class StringData {

	
	public StringData()
    {

    }

}
