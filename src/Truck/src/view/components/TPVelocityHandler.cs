/*
 * A truck panel component that drives the descriptor's velocity needle from the data bus velocity
 * value; it fetches the descriptor before running the base initialization.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class TPVelocityHandler : TruckPanelHandler
	{
		HDES_TP_Velocity _descVelocity;
		
		public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descVelocity = GetComponent<HDES_TP_Velocity>();
			
			base.InitializeComponent(screen, descriptor);
			
			RegisterNeedle(_descVelocity.VelocityNeedle, () => NeedleValueFor(DataBusKey.Velocity));
		}
	}
}
