/*
 * Runs each action with the same sender and parameter and returns the results in order. A null
 * collection yields an empty list, and an item that is not an IAction throws at the cast.
 */
using System.Collections.Generic;

namespace BRARETEC.Mobile.POS.Behaviors
{
    public class Interaction
    {
        public static IEnumerable<object> ExecuteActions(object sender, ActionCollection actions, object parameter)
        {
            List<object> objs = new List<object>();
            if (actions == null)
            {
                return objs;
            }
            foreach (IAction action in actions)
            {
                objs.Add(action.Execute(sender, parameter));
            }
            return objs;
        }
    }
}
