/*
 * Turns horizontal pointer drags into smooth sideways movement of the character. A press in
 * PREPARE or GAME state binds the control and records an offset that maps the pointer's distance
 * from screen centre onto the character's current x. Each pointer update in GAME state turns the
 * pointer into a target x and splits the remaining distance into equal steps. UpdateGame moves the
 * character one step per call until the remaining distance reaches zero, then writes the bounded x
 * to the character and a scaled, bounded x to the camera parent. Reset, run on pointer release,
 * menu, finish and lose, unbinds the control and zeroes the step.
 */
#region Using

using Telretor.Application.Entities;
using UnityEngine;

#endregion

namespace Telretor.Application
{
	public class Control : Entity
	{
		#region Variables

        /// <summary>
        /// scale divides the pointer's pixel offset from screen centre into world x units. factor
        /// is the number of UpdateGame calls a move is split into, because step is the distance
        /// divided by it, so it must not be zero.
        /// </summary>
        [Header("Control settings")]
        public float scale;
        public float factor;
        
        /// <summary>
        /// cameraPositionRange bounds the camera parent's x both before and after it is multiplied
        /// by cameraPositionFactor.
        /// </summary>
        [Space]
        public float cameraPositionRange;
        public float cameraPositionFactor;
        
        [Space]
        public float elementPositionRange;
        
        /// <summary>
        /// bind is set by a press and cleared by Reset, and moves start only while it is true.
        /// direction is true when the target x is greater than the character's x.
        /// </summary>
        protected bool bind;
        protected bool moving;
        protected bool direction;
        
        protected Vector2 start;
        protected Vector2 finish;
        protected Vector2 current;
        
        protected float step;
        /// <summary>
        /// position is the x offset captured at press time. destination is the signed distance
        /// still to travel.
        /// </summary>
        protected float position;
        protected float destination;
        
		#endregion

		#region Default methods

        protected override void OnCreate()
		{
			base.OnCreate();
        }

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}

		#endregion

		#region Callbacks

		public virtual void OnPointerDown()
		{
		    if ( controller.state == Controller.State.PREPARE )
		    {
		        controller.screens.prepare.Hide
                (
                    () =>
                    {
                        controller.ChangeState( Controller.State.GAME, 0 );
                    }
                );
		    }
            
		    switch ( controller.state )
		    {
                case Controller.State.GAME:
                // PREPARE is listed with GAME so the press binds whether or not Hide's callback
                // has already switched the state.
                case Controller.State.PREPARE:
                    bind = true;
                    // Stores the character's x minus the pointer's scaled offset from centre, so
                    // later pointer positions map relative to where the drag began. Example:
                    // character x 2, pointer x 600, width 800 and scale 100 give 2 - 200/100 = 0.
                    position = controller.character.transform.position.x -
                               ( controller.GetMousePosition().x - controller.GetWidth() / 2f ) / scale;
                    break;
		    }
		}
		public virtual void OnPointerUp()
		{
		    Reset();
		}
        
		public virtual void OnPointerMove()
		{
			OnPointerUpdate();
		}
		public virtual void OnPointerUpdate()
		{
		    switch ( controller.state )
		    {
		        case Controller.State.GAME:
		            
		            // A move starts only after a press has bound the control, and only while the
		            // character's states.create flag is set.
		            if ( bind && controller.character.states.create )
		            {
		                
                        moving = true;
		                
                        // Continuing the example, pointer x 700 gives a target of 0 + 300/100 = 3,
                        // one unit right of the character at 2.
                        current.x = position + ( controller.GetMousePosition().x - controller.GetWidth() / 2f ) / scale;
		                current.y = 0;
                        start = controller.character.transform.position;
		                
		                // destination is 2 - 3 = -1. A negative value marks a move toward greater
		                // x, which sets direction.
		                destination = start.x - current.x;
		                direction = destination < 0;
                        // With factor 4, step is 0.25 and the move takes four UpdateGame calls.
                        // Every pointer update restarts this from the character's current x.
                        step = Math.Abs( destination ) / factor;
                        
		            }
		            break;
		    }
		}

		public virtual void OnMenu()
		{
			Reset();
		}

		public virtual void OnGame()
		{
		}

		public virtual void OnFinish()
		{
			Reset();
		}

		public virtual void OnRevive()
		{
		}

		public virtual void OnStore()
		{
		}

		public virtual void OnRent()
		{
		}

		public virtual void OnMore()
		{
		}
		
		public virtual void OnWheel()
		{
		}
		
		public virtual void OnCapture()
		{
		}
        
		public virtual void OnPromotion()
		{
		}
        
		public virtual void OnLose()
		{
			Reset();
		}
        
        /// <summary>
        /// moving is left as it is. With destination and step at zero, the next UpdateGame ends any
        /// move in progress without shifting x.
        /// </summary>
        public virtual void Reset()
        {
            bind = false;
			
            destination = 0;
            step = 0;
        }

		#endregion

		#region Updates

        public virtual void UpdateMenu()
		{
        }
        
        public virtual void UpdatePrepare()
		{
        }

		public virtual void UpdateGame()
		{
		    // Neither the character nor the camera is repositioned while states.create is false.
		    if ( controller.character.states.create )
		    {
		        
                // x is read from the character on each call, so each call adds one step to where
                // the previous call left it.
                var x = controller.character.transform.position.x;
		        
                if ( moving )
                {
                    
                    if ( direction )
                    {
		                
		                // destination rises toward zero by the same step that x moves. In the
		                // example, -1 becomes -0.75, -0.5, -0.25 and then 0, which ends the move
		                // on the fourth call.
		                destination = destination + step;
		                x = x + step;

		                if ( destination >= 0 )
		                {
		                    moving = false;
		                    start = current;
		                }
		                
                    }
                    else
                    {
		                
		                destination = destination - step;
		                x = x - step;
		                
		                if ( destination <= 0 )
		                {
		                    moving = false;
		                    start = current;
		                }
                        
                    }
                    
                }
                
                // The character's x goes through Math.Range with the bounds ±elementPositionRange,
                // and its y and z are kept.
                Node_Position.SetPosition( controller.character, Math.Range( x, -elementPositionRange, elementPositionRange ), Node_Position.GetPositionY( controller.character ), Node_Position.GetPositionZ( controller.character ) );
                // The camera parent's x is bounded by ±cameraPositionRange, multiplied by
                // cameraPositionFactor and then bounded again by the same range. Its y and z are
                // copied from the character.
                Node_Position.SetPosition( controller.cameras.parent, Math.Range( Math.Range( x, -cameraPositionRange, cameraPositionRange ) * cameraPositionFactor, -cameraPositionRange, cameraPositionRange ), Node_Position.GetPositionY( controller.character ), Node_Position.GetPositionZ( controller.character ) );
		        
            }
		}

		public virtual void UpdateFinish()
		{
		}
		
		public virtual void UpdateRevive()
		{
		}

		public virtual void UpdateStore()
		{
		}

		public virtual void UpdateRent()
		{
		}
		
		public virtual void UpdateMore()
		{
		}
		
		public virtual void UpdateWheel()
		{
		}
		
		public virtual void UpdateCapture()
		{
		}
		
		public virtual void UpdatePromotion()
		{
		}

		#endregion
	}
}
