/*
 * Runs the handlers in the order they were added and lets only the first one whose DoesRespond
 * returns true respond; if none responds, the tap does nothing.
 */
namespace Alsanor.Adv5.Island {
public class IsoItemSelectionChain {
private readonly System.Collections.Generic.List<IIsoItemSelection> chain = new System.Collections.Generic.List<IIsoItemSelection>();
public IsoItemSelectionChain() {
}
public void Add(IIsoItemSelection selection) {
chain.Add(selection);
}
public void Execute(Alsanor.Adv5.Services.IsoItemState isoItem) {
foreach (IIsoItemSelection item in chain) {
if (item.DoesRespond(isoItem)) {
item.Respond(isoItem);
break;
}
}
}
}
}
