/*
 * Holds one zoom scale entry: a float value with begin and end mark points, all set together by
 * the constructor and changeable afterwards through plain property setters.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.DigitalZoom
{
public class ZoomScaleData : IZoomScaleData
{
	private float _value;
	private Point _beginMark;
	private Point _endMark;

	/// <summary>
	/// Takes the value and both mark points in one call, so a new entry is complete as soon as it
	/// is built.
	/// </summary>
	public ZoomScaleData(float value, Point begin, Point end)
	{
		this.Value = value;
		this.BeginMark = begin;
		this.EndMark = end;
	}
	
	public Point BeginMark 
	{ 
		set 
		{
			_beginMark = value;
		}
		get 
		{
			return _beginMark;
		}
	}
	
	public Point EndMark 
	{ 
		set 
		{
			_endMark = value;
		}
		get 
		{
			return _endMark;
		}
	}
	
	public float Value 
	{
		set
		{ 
			_value = value;
		}
		get 
		{
			return _value;
		}
	}
}
}
