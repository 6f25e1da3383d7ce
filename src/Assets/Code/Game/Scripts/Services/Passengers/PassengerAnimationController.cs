/*
 * Sets passenger animator parameters on every Animator under the passenger so that all of them
 * stay in step, and raises events for bool and float changes. Parameter names come from the
 * PassengerParameter enum. Their hashes are built once into a static dictionary that all instances
 * share. Init or Setup must run before any setter, because it fills the animator array, links the
 * controller to the PassengerDescriptor on the same object and marks it ready. Pose changes are
 * recorded so that SetLastPose can apply the most recent one again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    public class PassengerAnimationController : MonoBehaviour, IPassengerAnimationController
    {
        public event Action<PassengerParameter, bool> OnBoolParameterChanged;
        public event Action<PassengerParameter, float> OnFloatParameterChanged;
	
        /// <summary>
        /// The member names are used as the Animator parameter names, so renaming a member changes
        /// which parameter is set.
        /// </summary>
        public enum PassengerParameter {
            AscendingStairs,
            Sitting,
            Validate,
            Speed,
            Pointing,
            Grabbing,
            WalkType,
            Handicap
        }

        private Animator[] animators;
        private PassengerDescriptor passenger;

        /// <summary>
        /// Static, so it is filled by the first Init and reused by every later instance.
        /// </summary>
        private static Dictionary<PassengerParameter, int> parameterToHash;

        private Pose lastPose;

        private bool readyAnimator;

        /// <summary>
        /// Both arguments are ignored; it only calls Init.
        /// </summary>
        public void Setup(PassengerDescriptor descriptor, PassengerType type)
        {
            Init();
        }
        
        public void OnEnable()
        {
            if (!readyAnimator)
                return;
            
            // Each passenger starts Idle at a random normalized time from 0 to 1, so enabled
            // passengers do not play in step.
            float randomIdleTime = UnityEngine.Random.Range(0f, 1f);
            foreach (Animator animator in animators)
                animator.CrossFade("Idle", 0.0f, -1, randomIdleTime);       
        }

        public void Init()
        {
            CreateDict();
            animators = GetComponentsInChildren<Animator>();
            passenger = GetComponent<PassengerDescriptor>();
            // Needs a PassengerDescriptor on the same GameObject; PropPassengersCreator and
            // PassengerFactory reach this controller through its Animation property.
            passenger.Animation = this;
            readyAnimator = true;
            if (passenger._passengerType == PassengerType.Handicapped)
                SetHandicapped();
        }
        
        private void CreateDict()
        {
            if (parameterToHash != null)
                return;
            
            parameterToHash = new Dictionary<PassengerParameter, int>();
            foreach (PassengerParameter parameter in Enum.GetValues(typeof(PassengerParameter)))
            {
                int hash = Animator.StringToHash(parameter.ToString());
                parameterToHash.Add(parameter, hash);
            }     
        }
        
        public void SetBool(PassengerParameter param, bool value)
        {
            foreach (Animator animator in animators)
            {
                // Disabled or inactive animators are skipped, but the event below still fires.
                if (animator.isActiveAndEnabled)
                    animator.SetBool(parameterToHash[param], value); 
            }
            
            if (ObjectUtil.IsNotNull(OnBoolParameterChanged))
                OnBoolParameterChanged(param, value); 
        }

        public void SetFloat(PassengerParameter param, float value)
        {
            foreach (Animator animator in animators)
            {
                if (animator.isActiveAndEnabled)
                    animator.SetFloat(parameterToHash[param], value);
            }

            if (param == PassengerParameter.Speed && value > 0)
                SetInteger(PassengerParameter.WalkType, UnityEngine.Random.Range(0, passenger._walkTypes - 1));

            if(ObjectUtil.IsNotNull(OnFloatParameterChanged))
                OnFloatParameterChanged(param, value);
        }
        
        public void SetInteger(PassengerParameter param, int value)
        {
            foreach (Animator animator in animators)
            {
                if(animator.isActiveAndEnabled)
                    animator.SetInteger(param.ToString(), value);
            }
        }
        
        public void Set(Pose pose)
        {
            if (pose == Pose.SitDown)
                SitDown();
            else
                StandUp();
			
            // Stores any pose; SetLastPose treats every pose except SitDown as standing.
            lastPose = pose;
        }
        
        public void SetLastPose()
        {
            if (lastPose == Pose.SitDown)
                SitDown();
            else
                StandUp();
        }
		
        public void SitDown()
        {
            SetBool(PassengerParameter.Sitting, true);
        }
	
        public void StandUp()
        {
            SetBool(PassengerParameter.Sitting, false);
        }
        
        public void Halt()
        {
            // Invoke finds the method by name, so DelayedHalt must keep that name. Pointing turns
            // on after a random delay of 0 to 1 seconds.
            Invoke("DelayedHalt", UnityEngine.Random.Range(0f, 1f));
        }

        public void StopHalt()
        {
            SetBool(PassengerParameter.Pointing, false);   
        }

        public void Grab()
        {
            SetBool(PassengerParameter.Grabbing, true);  
        }

        public void DelayedHalt()
        {
            SetBool(PassengerParameter.Pointing, true);   
        }

        public void SetHandicapped()
        {
            SetBool(PassengerParameter.Handicap, true);
        }

        public void Rebind()
        {
            foreach (Animator animator in animators)
                animator.Rebind();
        }

        public int GetFullHash()
        {
            if (readyAnimator)
                return animators[0].GetCurrentAnimatorStateInfo(0).fullPathHash;
            else
                return 0;
        }
        
        public void PlayInFixedTime(int stateNameHash, float fixedTime)
        {
            // Layer -1 plays the state on every layer that has it.
            foreach (Animator animator in animators)
                animator.PlayInFixedTime(stateNameHash, -1, fixedTime);
        }

        public void SetEnable(bool isEnable)
        {
            foreach (Animator animator in animators)
                animator.enabled = isEnable;
        }
    }
}
