/*
 * Declares a remote factory for query figures. Clients build basic shapes, then wrap one shape
 * with OuterFigure or combine two shapes with JoinFigures, CrossFigures or ExcludeFigure, and
 * finally call CreateQuery. Every Figure argument and result is an object reference, so combining
 * figures passes references to server objects and does not copy shapes. None of its operations
 * declares a user exception.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/QueryConstructor:1.0")]
	public interface QueryConstructor : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreatePolygon")]
		garvito.ru.vmda.Queries.Figure CreatePolygon([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)] garvito.ru.vmda.Queries.Point[] pts);
		
		/// <summary>
		/// Rectangle and ellipse both take four bounds in left, top, right, bottom order. Because
		/// all four are doubles, passing them in any other order still compiles.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateRectangle")]
		garvito.ru.vmda.Queries.Figure CreateRectangle(double left, double top, double right, double bottom);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateEllipse")]
		garvito.ru.vmda.Queries.Figure CreateEllipse(double left, double top, double right, double bottom);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateSector")]
		garvito.ru.vmda.Queries.Figure CreateSector(double x, double y, double alpha, double beta);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("OuterFigure")]
		garvito.ru.vmda.Queries.Figure OuterFigure(garvito.ru.vmda.Queries.Figure fig);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("JoinFigures")]
		garvito.ru.vmda.Queries.Figure JoinFigures(garvito.ru.vmda.Queries.Figure lhs, garvito.ru.vmda.Queries.Figure rhs);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CrossFigures")]
		garvito.ru.vmda.Queries.Figure CrossFigures(garvito.ru.vmda.Queries.Figure lhs, garvito.ru.vmda.Queries.Figure rhs);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ExcludeFigure")]
		garvito.ru.vmda.Queries.Figure ExcludeFigure(garvito.ru.vmda.Queries.Figure lhs, garvito.ru.vmda.Queries.Figure rhs);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateQuery")]
		garvito.ru.vmda.Queries.QueryDecorator CreateQuery();
	}
}
