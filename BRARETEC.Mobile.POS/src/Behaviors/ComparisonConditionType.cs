namespace BRARETEC.Mobile.POS.Behaviors
{
	/// <summary>
    /// Implements the conditional expression flow control, Similar to: property == value
    /// </summary>
    public enum ComparisonConditionType
    {
    	/// <summary>
    	/// Values are implicit integers from 0; anything that stores or compares them numerically
    	/// depends on this order.
    	/// </summary>
    	Equal,
    	NotEqual,
    	LessThan,
    	LessThanOrEqual,
    	GreaterThan,
    	GreaterThanOrEqual	
    }
}
