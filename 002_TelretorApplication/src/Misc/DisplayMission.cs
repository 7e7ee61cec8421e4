using UnityEngine;

using Telretor.Application.Entities;

namespace Telretor.Application.Misc
{
	/// <summary>
	/// Shows the current mission: its goal and how far it has got, e.g. "3/10".
	/// </summary>
	public class DisplayMission : Entity
	{
		[Header("DisplayMission references")]
		public Telretor.Entities.Text description;
		public Telretor.Entities.Text progress;

		protected override void OnCreate()
		{
			base.OnCreate();

			Mission mission = controller.controllers.mission.GetCurrentMission();

			description.SetText(controller.controllers.mission.GetCurrentMissionDescription());
			progress.SetData(System.Math.Min(mission.values.start + mission.values.current, mission.values.complete), mission.values.complete);
		}
	}
}
