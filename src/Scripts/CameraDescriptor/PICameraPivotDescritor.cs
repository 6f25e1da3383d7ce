/*
 * Camera pivot descriptor that skips all validation, always reporting valid.
 */
using UnityEngine;

public class PICameraPivotDescritor : CameraPivotDescritor
{
    
	public override bool ValidateDescriptor()
	{
		return true;
	}

	
}
