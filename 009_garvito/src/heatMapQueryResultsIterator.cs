/*
 * Extends the vmda QueryResultsIterator remote interface, which ExecuteQuery returns, with
 * GetHeatMap, which returns a bool and fills an unbounded MaskCell sequence.
 */
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Services;
using omg.org;
namespace garvito { 
namespace ru { 
namespace heatMap { 
  [RepositoryID("IDL:garvito.ru/heatMap/HeatMapQueryResultsIterator:1.0")]
  [InterfaceType(IdlTypeInterface.ConcreteInterface)]
  public interface HeatMapQueryResultsIterator : garvito.ru.vmda.QueryResultsIterator, Ch.Elca.Iiop.Idl.IIdlEntity {
    
    [FromIdlName("GetHeatMap")]
    bool GetHeatMap([IdlSequence(0L)]out MaskCell[] map);
  }
}
}
}
