/*
 * Abstract base for the printer types, implementing IPrinter. The single-argument Print overloads
 * forward to the two-argument ones with close set to false. PortType and Name throw
 * NotImplementedException unless a subclass overrides them.
 */
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public abstract class Printer : PrintEngine.Printer.IPrinter
{
    public abstract Task Print(List<string> msgs, bool close);
    public abstract Task Print(List<byte[]> msgs, bool close);
    public virtual PrintPortType PortType
    {
        get
        {
            throw new NotImplementedException(nameof(PortType));
        }
    }
    public virtual string Name
    {
        get
        {
            throw new NotImplementedException(nameof(Name));
        }
    }

    public virtual bool CanPrint
    {
        get { return true; }
    }
    public virtual Task Print(List<string> msgs)
    {
        return Print(msgs, false);
    }

    public virtual Task Print(List<byte[]> msgs)
    {
        return Print(msgs, false);
    }

    public virtual void Close()
    {

    }
}
