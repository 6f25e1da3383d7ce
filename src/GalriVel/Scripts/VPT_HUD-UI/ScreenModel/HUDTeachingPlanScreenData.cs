/*
 * Scriptable object whose constructor assigns a new Course, so course is never null after
 * creation.
 */
using UnityEngine;

namespace TellaDor.HUD
{
	public class HUDTeachingPlanScreenData: ScriptableObject
	{
		public Course course;

		public HUDTeachingPlanScreenData()
		{
			this.course = new Course();
		}
	}
}
