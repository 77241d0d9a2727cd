namespace BranoTec
{
    /// <summary>
    /// Lazily created singleton; it does nothing until a parent form is set, because every public
    /// setter checks for a null parent.
    /// </summary>
    public class ProgressBarHandler
    {
        static ProgressBarHandler instance = null;
        Form1 parent = null;
        private double actualValue;
        private double step;
        private int maximalValue;
        private string text;
        public static ProgressBarHandler GetInstance()
        {
            if (instance == null)
            {
                instance = new ProgressBarHandler();
            }
            return instance;
        }
        public void SetParentForm(Form1 form)
        {
            parent = form;
        }

        public void SetMaximalValue(int value)
        {
            if (parent != null)
            {
                // The maximum is cached only when a form is attached, so GetLabel divides by the
                // last maximum the form also received.
                maximalValue = value;
                parent.ProgressSetMax(value);

            }
        }

        public void SetMinimalValue(int value)
        {
            if (parent != null)
            {
                parent.ProgressSetMin(value);
            }
        }

        public void Reset(int minValue, int maxValue, int step)
        {
            SetMinimalValue(minValue);
            SetMaximalValue(maxValue);
            SetStep(step);
            SetProgressValue(minValue);
            // actualValue is tracked here as a double so the percentage label can be computed
            // without reading back the control.
            actualValue = minValue;
        }

        public void Reset(int minValue, int maxValue, int step, string labelText)
        {
            SetMinimalValue(minValue);
            SetMaximalValue(maxValue);
            SetStep(step);
            SetProgressValue(minValue);
            SetLabelText(labelText);
            actualValue = minValue;
        }

        public void SetLabelText(string labelText)
        {

            if (parent != null)
            {
                this.text = parent.CSLocalization.GetText(labelText);
                parent.SetProgressBarLabel(this.text);

            }
        }
        /// <summary>
        /// Called only from PerformStep, which has already checked parent. With a maximum of zero
        /// the division yields infinity or NaN rather than throwing.
        /// </summary>
        private string GetLabel()
        {
            string result = parent.CSLocalization.GetText(this.text);
            // For example, actualValue 25 with maximalValue 200 gives 12.5, shown as "12.50 %".
            double percentage = ((double)actualValue / maximalValue) * 100.0;
            return result + "(" + string.Format("{0:00.00}", percentage) + " %)";
        }

        public void SetStep(int value)
        {
            if (parent != null)
            {
                parent.ProgressSetStep(value);
                step = value;

            }
        }

        public void SetProgressValue(int value)
        {
            if (parent != null)
            {
                parent.ProgressSetProgress(value);

            }
        }

        /// <summary>
        /// The local counter is advanced before the label is built, so the label shows the value
        /// after this step.
        /// </summary>
        public void PerformStep()
        {
            if (parent != null)
            {
                AdvanceActualValue();
                SetLabel(GetLabel());
                parent.ProgressPerformStep();
            }
        }

        private void SetLabel(string labelText)
        {
            parent.SetProgressBarLabel(labelText);
        }

        private void AdvanceActualValue()
        {
            actualValue = actualValue + step;
        }

    }
}
