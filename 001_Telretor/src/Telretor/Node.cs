/*
 * A base component that adds an explicit create and destroy life cycle on top of GameObject
 * activation, with optional membership in a pool. Awake runs OnStart right after base setup. Start
 * then either creates the node, when autocreate is set or it was already created, or hides it with
 * Destroy(false). Create and Destroy are guarded by states.create, so each transition runs its
 * hooks once. A pooled node also notifies its pool when destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Telretor
{
    public class Node : Tweener
    {
        /// <summary>
        /// create records whether the node is currently created; pool marks a node whose
        /// destruction must be reported to its pool.
        /// </summary>
        public struct States
        {
            public bool create;
            public bool pool;
        }

        public struct Pause
        {
            public bool state;
            public Vector3 velocity;
            public Vector3 angularVelocity;
        }

        [Header("Node settings")]
        public bool autocreate;

        [HideInInspector] public int poolIndex;
        [HideInInspector] public Pool pool;
        [HideInInspector] public Pause pause;
        [HideInInspector] public States states;

        protected override void Awake()
        {
            base.Awake();

            OnStart();
        }

        /// <summary>
        /// For example, a scene object with autocreate false that no code created before Start is
        /// deactivated here without OnDestroyed. If Create was already called, states.create is
        /// true and the Create call below does nothing.
        /// </summary>
        protected virtual void Start()
        {
            if (states.create == false && autocreate == false)
            {
                Destroy(false);
            }
            else
            {
                Create();
            }
        }

        /// <summary>
        /// With action false the object is only activated: velocity reset and OnCreate are skipped.
        /// Returns this so calls can be chained.
        /// </summary>
        public Node Create(bool action = true)
        {
            if (states.create == false)
            {
                states.create = true;

                // Activation comes before OnCreate, so the hook runs with the object active and
                // after OnEnable.
                gameObject.SetActive(true);

                if (action == true)
                {
                    Node_Physics.ResetVelocity(this);

                    OnCreate();
                }
            }

            return this;
        }

        /// <summary>
        /// With action false, it always runs, even on a node that was never created, which lets
        /// Start hide fresh objects. It skips tween stopping and OnDestroyed.
        /// </summary>
        public void Destroy(bool action = true)
        {
            if (states.create == true || action == false)
            {
                states.create = false;

                // Deactivating triggers OnDisable, which stops tweens with false before the
                // StopTweens(true) call below.
                gameObject.SetActive(false);

                if (states.pool == true)
                {
                    // The index comes from Node_Pool.GetPoolIndex rather than from the poolIndex
                    // field.
                    pool.Destroy(Node_Pool.GetPoolIndex(this));
                }

                if (action == true)
                {
                    StopTweens(true);

                    OnDestroyed();
                }
            }
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnDestroyed()
        {
        }

        protected virtual void OnEnable()
        {
        }

        /// <summary>
        /// Any deactivation stops tweens, including deactivation done directly through SetActive.
        /// </summary>
        protected virtual void OnDisable()
        {
            StopTweens(false);
        }

        protected virtual void OnBecameInvisible()
        {
        }

        protected virtual void OnBecameVisible()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void LateUpdate()
        {
        }

        protected virtual void FixedUpdate()
        {
        }
    }
}
