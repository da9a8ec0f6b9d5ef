/*
 * Holds one validation failure: the property it concerns, a label and the message.
 */
namespace dralaVia.Mobile.Core.Validation
{
    public class ValidationError
    {
        public ValidationError()
        {
        }
        public ValidationError(string propertyName, string name, string message)
        {
            this.PropertyName = propertyName;
            this.Name = name;
            this.Message = message;
        }

        public string Name { get; set; }
        public string PropertyName { get; set; }
        public string Message { get; set; }
    }
}
