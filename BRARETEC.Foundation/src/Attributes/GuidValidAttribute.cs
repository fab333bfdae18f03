/*
 * Validation attribute that rejects Guid.Empty on a field or property and reports it with the
 * member's display name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARETEC.Foundation.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property,
              AllowMultiple = false)]
    public class GuidValidAttribute : ValidationAttribute
    {
        private const string DefaultErrorMessage = "'{0}' does not contain a valid guid";

        public GuidValidAttribute() : base(DefaultErrorMessage)
        {
        }

        protected override ValidationResult IsValid
        (object value, ValidationContext ctx)
        {
            // A null value passes, so checking for presence is left to [Required]. A non-null
            // value must be a Guid; any other type fails the cast with an InvalidCastException.
            if ( value != null)
            {
                if ( ((Guid)value) == Guid.Empty )
                    return new ValidationResult(this.FormatErrorMessage(ctx.DisplayName));
                else
                    return null;
            }
            else
                return null;
        }
    }
}
