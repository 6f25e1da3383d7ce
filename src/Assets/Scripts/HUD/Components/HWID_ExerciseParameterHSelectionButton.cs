using System;
using TellaDor.Configuration;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    /// <summary>
    /// A row of the free practice's parameters (HCOM_FreePracticeMenu): for an exercise parameter (ExerciseParam, with the
    /// values that the exercise offers) what HWID_ConfigurationParameterHSelectionButton does for a product's parameter: its
    /// title and value shown, left and right through its values (by the move keys or its arrows' clicks), each stored on
    /// its parent (ICanStoreParameters) and published with the parameter on the event hub, where HCOM_ParameterDescription
    /// tells them.
    /// </summary>
    public class HWID_ExerciseParameterHSelectionButton : HSelectionButton
    {
        private ExerciseParam currentParameter;
        private int currentParamIndex;

        public override void ApplyData(object data)
        {
            currentParameter = data as ExerciseParam;
            if (currentParameter == null || currentParameter.Values.Length == 0)
            {
                logger.LogError(logTag, "Component HWID_ExerciseParameterHSelectionButton doesn't support data [" + (data == null ? "null" : data.GetType().ToString()) + "]");
                return;
            }

            DataObject = data;
            ButtonTitle.text = _localization.Get(currentParameter.Title);
            gameObject.name = "Param_" + currentParameter.key;
            // It starts at the value that its parent holds (the exercise's own), else at the first.
            string stored = ((ICanStoreParameters)ParentComponent).GetParameter(currentParameter.key);
            SetValue(Math.Max(0, Array.FindIndex(currentParameter.Values, value => value.Value == stored)));
        }

        public override void RefreshData(object data)
        {
        }

        public override void ProcessOnSelect()
        {
            eventHUB.Publish(currentParameter);
            eventHUB.Publish(currentParameter.Values[currentParamIndex]);
        }

        public override void OnMove(AxisEventData eventData)
        {
            if (eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right)
            {
                SetValue(currentParamIndex + (eventData.moveDir == MoveDirection.Right ? 1 : -1));
            }
            else
            {
                base.OnMove(eventData);
            }
        }

        public virtual void LeftArrowClick()
        {
            if (enabled && HUDTools.GetActive(gameObject))
            {
                SetValue(currentParamIndex - 1);
            }
        }

        public virtual void RightArrowClick()
        {
            if (enabled && HUDTools.GetActive(gameObject))
            {
                SetValue(currentParamIndex + 1);
            }
        }

        private void SetValue(int index)
        {
            ExerciseParamValue[] values = currentParameter.Values;
            currentParamIndex = (index + values.Length) % values.Length;
            SelectionValueLabel.text = "< " + _localization.Get(values[currentParamIndex].ShowValueAs) + " >";
            ((ICanStoreParameters)ParentComponent).StoreParameter(currentParameter.key, values[currentParamIndex].Value);
            eventHUB.Publish(currentParameter);
            eventHUB.Publish(values[currentParamIndex]);
        }
    }
}
