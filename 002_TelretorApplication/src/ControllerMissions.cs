/*
 * Keeps the player's current Mission and its saved progress. OnStart restores the skipped count
 * and rebuilds the mission from the stored index plus one. State callbacks are forwarded to the
 * mission unconditionally, while currency, score, jump and boost events reach it only in GAME
 * state. When a finish leaves the mission COMPLETE, or a mission is skipped, a new Mission with
 * the next index replaces it, and Save writes the index and skip count to Storage.
 */
#region Using

using Telretor.Application.Entities;
using Telretor.Application.Misc;
using UnityEngine;

#endregion

namespace Telretor.Application
{
	public class ControllerMissions : Entity
	{
		#region Variables

        protected int skipped;
        
        protected Mission mission;
        
		#endregion

		#region Callbacks

		protected override void OnStart()
		{
			base.OnStart();
            
            skipped = Storage.GetInt( "missions.skipped" );
				
            // Storage holds the index minus one, so adding one rebuilds the mission that was
            // current when Save ran. A stored 0 gives mission 1.
            mission = new Mission( controller, Storage.GetInt( "missions.index" ) + 1 );
			
		}

		#endregion
		
		#region Callbacks

		public virtual void OnMenu()
		{
		    mission.OnMenu();
		}

		public virtual void OnGame()
		{
		    mission.OnGame();
		}

		public virtual void OnFinish()
		{
            
		    mission.OnFinish();
            
		    // Only COMPLETE advances; any other state keeps the same mission for the next game.
		    switch ( mission.state )
		    {
                case Mission.State.COMPLETE:
		            NextMission();
                    break;
            }
            
		}
		
		public virtual void OnRevive()
		{
		    mission.OnRevive();
		}

		public virtual void OnStore()
		{
		    mission.OnStore();
		}

		public virtual void OnRent()
		{
		    mission.OnRent();
		}

		public virtual void OnMore()
		{
		    mission.OnMore();
		}
		
		public virtual void OnWheel()
		{
		    mission.OnWheel();
		}
		
		public virtual void OnCapture()
		{
		    mission.OnCapture();
		}
        
		public virtual void OnPromotion()
		{
		    mission.OnPromotion();
		}

		#endregion
		
		#region Events

		public virtual void OnCurrency( int value = 1 )
		{
            
            switch ( controller.state )
		    {
                case Controller.State.GAME:
                    mission.OnCurrency( value );
                    break;
		    }
            
		}
		
		public virtual void OnScore( int value = 1 )
		{
            
            switch ( controller.state )
		    {
                case Controller.State.GAME:
                    mission.OnScore( value );
                    break;
		    }
            
		}
		
		public virtual void OnJump( int value = 1 )
		{
            
            switch ( controller.state )
		    {
                case Controller.State.GAME:
                    mission.OnJump( value );
                    break;
		    }
            
		}
        
		public virtual void OnBoost( int value = 1 )
		{
            
            switch ( controller.state )
		    {
                case Controller.State.GAME:
                    mission.OnBoost( value );
                    break;
		    }
            
		}

		#endregion
        
		#region Methods
		
		public virtual void NextMission()
		{
		    mission = new Mission( controller, mission.index + 1 );
		    Save();
		}
		
		public virtual void SkipMission()
		{
		    // The skip is counted before advancing so that Save, which runs inside NextMission,
		    // writes the new count.
		    skipped++;
		    NextMission();
		}
		
		protected virtual void Save()
		{
		    // Example: after advancing to mission 4, 3 is stored, and the next OnStart builds
		    // mission 4 again.
		    Storage.SetInt( "missions.index", GetCurrentMissionIndex() - 1 );
		    Storage.SetInt( "missions.skipped", skipped );
		    Storage.Save();
		}
 
		#endregion
        
		#region Getters
		
		public virtual Mission GetCurrentMission()
		{
		    return mission;
		}
		
		public virtual int GetCurrentMissionIndex()
		{
		    return mission.GetIndex();
		}

		public virtual string GetCurrentMissionDescription()
		{
		    return mission.GetDescription();
		}
		
		public virtual int GetCompleteMissions()
		{
		    // Missions before the current one, minus those skipped: at mission 5 with one skip, 5
		    // - 1 - 1 = 3.
		    return mission.GetIndex() - skipped - 1;
		}
 
		#endregion
	}
}
