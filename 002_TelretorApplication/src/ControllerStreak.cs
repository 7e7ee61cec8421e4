/*
 * Keeps a streak counter that starts at 0. UpdateIndex raises it by one and returns the new value,
 * and Reset sets it back to 0. After either change, every plate element whose states.create flag
 * is set redraws its decoration.
 */
using Telretor.Application.Entities;
using UnityEngine;

namespace Telretor.Application
{
    public class ControllerStreak : Entity
    {
        
        protected int index = 0;
        
        public virtual void OnIndexUpdate()
        {
            foreach ( Plate plate in controller.elements.plate.GetElements() )
            {
                if ( plate.states.create )
                {
                    plate.UpdateDecoration();
                }
            }
        }
        
        public virtual int GetIndex()
        {
            return index;
        }
        
        public virtual int UpdateIndex()
        {
            index++;
            OnIndexUpdate();
            return index;
        }
        
        public virtual void Reset()
        {
            index = 0;
            OnIndexUpdate();
        }
    }
}
