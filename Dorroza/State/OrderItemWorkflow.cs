/*
 * Keeps an order item's steps in the order they were added, with a cursor that starts at index 0
 * and that AdvanceStep and RetreatStep move one step at a time. AddStep sorts each step by the
 * kind of its station item, records where the expo and fulfillment steps sit, and sets the
 * expo-only and make-only flags. Moving the cursor clears the current-step mark on the step it
 * leaves and sets it on the step it reaches; only make steps carry that mark.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.State
{
    internal class OrderItemWorkflow : IOrderItemWorkflowInternal
    {
        private int _currentStep;

        private readonly List<IOrderItemStep> _steps = new List<IOrderItemStep>();
        public int CurrentStep
        {
            get =>_currentStep;
        }

        private int? _expoStep;

        private int? _fulfillmentStep;

        private bool _isExpoOnly;

        private bool _isMakeOnly;

        public bool IsExpoOnly
        {
            get => _isExpoOnly;
        }

        public bool IsMakeOnly
        {
            get => _isMakeOnly;
        }

        public IReadOnlyList<IOrderItemStep> Steps
        {
            get => _steps;
        }

        public void AddStep(IOrderItemStep step)
        {
            // _isMakeOnly is true only while the latest step added is a make step, because any
            // other step resets it. _isExpoOnly is set at each expo step and is true unless a make
            // step came just before it: make then expo gives false, and expo alone gives true.
            if (step.StationItem is IMakeItemInternal)
            {
                _isMakeOnly = true;
            }
            else
            {
                if (step.StationItem is IExpoItemInternal)
                {
                    _expoStep = _steps.Count;
                    _isExpoOnly = !_isMakeOnly;
                }
                else
                {
                    // A step that is neither make nor expo counts as fulfillment, and a later one
                    // overwrites this index.
                    _fulfillmentStep = _steps.Count;
                }

                _isMakeOnly = false;
            }

            _steps.Add(step);
        }

        public void AdvanceStep()
        {
            // Throws when the cursor is on the last step; HasMoreSteps tests the same condition.
            if (_currentStep + 1 == _steps.Count) throw new InvalidOperationException("No more steps to advance.");

            UpdateIsCurrentStep(_currentStep, false);
            
            _currentStep++;

            UpdateIsCurrentStep(_currentStep, true);
        }

        public IOrderItemStep GetCurrentStep() =>
            _steps[_currentStep];

        public IOrderItemStep? GetExpoStep()
        {
            if (_expoStep is null) return null;

            return _steps[_expoStep.Value];
        }

        public IOrderItemStep? GetFulfillmentStep()
        {
            if (_fulfillmentStep is null) return null;

            return _steps[_fulfillmentStep.Value];
        }

        public IOrderItemStep? GetNextStep()
        {
            var i = _currentStep + 1;
            if (i == _steps.Count) return null;

            return _steps[i];
        }

        public IOrderItemStep? GetPriorStep()
        {
            if (_currentStep == 0) return null;

            return _steps[_currentStep - 1];
        }

        public IOrderItemStep? GetPriorStep(IStationItem stationItem)
        {
            var i = _steps.FindIndex(i => i.StationItem == stationItem);
            // FindIndex gives -1 for an item not in the workflow, so both a missing item and the
            // first step yield null.
            if (i <= 0) return null;

            return _steps[i - 1];
        }

        public bool HasMoreSteps() =>
            _currentStep + 1 < _steps.Count;

        public bool HasPriorSteps() => _currentStep > 0;

        public void RetreatStep()
        {
            if (_currentStep == 0) throw new InvalidOperationException("Already on first step.");

            UpdateIsCurrentStep(_currentStep, false);
            
            _currentStep--;
            
            UpdateIsCurrentStep(_currentStep, true);
        }

        private void UpdateIsCurrentStep(int stepIndex, bool isCurrent)
        {
            var step = _steps[stepIndex];
            
            if (step.StationType == StationType.Make)
            {
                ((IMakeItemInternal)step.StationItem).SetIsCurrentStep(isCurrent);
            }
        }
    }
}
