using Dorroza.Ordering.State;

namespace Dorroza.Ordering.User;

/// <summary>
/// The user's party changed from one to another. Declared from its callers: the members they use.
/// </summary>
public class CurrentPartyChangedEventArgs : EventArgs
{
    public IParty? NewParty { get; set; }
    public IParty? OldParty { get; set; }
}
