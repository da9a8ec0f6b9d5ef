/*
 * Pairs a pass/fail flag with a list of errors and can be enumerated as those errors.
 */
using System.Collections;
using System.Collections.Generic;

namespace dralaVia.Mobile.Core.Validation
{
    public class ValidationResult : IEnumerable<ValidationError>
    {
        public List<ValidationError> ValidationErrors { get; } = new List<ValidationError>();

        /// <summary>
        /// Validates stays false here, so a default result reads as failing.
        /// </summary>
        public ValidationResult()
        {
        }
        public ValidationResult(bool validates)
        {
            Validates = validates;
        }
        public ValidationResult(bool validates, IEnumerable<ValidationError> errors)
            : this(validates)
        {
            // A null error list is treated as empty.
            if (errors != null)
            {
                ValidationErrors.AddRange(errors);
            }
        }

        public bool Validates { get; set; }


        /// <summary>
        /// Validates is left as it was, so callers must reset it themselves.
        /// </summary>
        public void ClearErrors()
        {
            ValidationErrors.Clear();
        }

        public IEnumerator<ValidationError> GetEnumerator()
        {
            return ((IEnumerable<ValidationError>)ValidationErrors).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)ValidationErrors).GetEnumerator();
        }
    }
}
