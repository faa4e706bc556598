/*
 * Creates the developer view as its main view after the base controller initialises.
 */
using UnityEngine;
using GameKit;

public class DeveloperViewController : UIController
{
	
	
	public DeveloperView view;
	
	
	
	
	
	
	
	public override void init ()
	{
		
		base.init ();
		
		view = createMainView <DeveloperView>();
		
	}
	
	
}
