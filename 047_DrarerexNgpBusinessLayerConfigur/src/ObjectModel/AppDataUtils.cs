/*
 * Converts between the AppDataType enum and its other forms: parser input types, MIME type strings
 * and plain type names. Each method maps its input with a switch or a chain of checks, and throws
 * ArgumentOutOfRangeException for anything it does not recognise. AppDataTypeToString and
 * AppDataTypeFromString are inverses, because the name lookup lowercases its input first.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	/// <exclude/>
	public class AppDataUtils
	{
		public static AppDataType GetInputAppDataType( Parser.DeviceInfo.DetectorType.InputType inputType )
		{
			// Only four input types are mapped, so Volume and Mask are never produced here.
			// FlirSource maps to TemperatureMatrix.
			switch ( inputType )
			{
				case Parser.DeviceInfo.DetectorType.InputType.VmdaVmdc:
					return AppDataType.Vmda;
				case Parser.DeviceInfo.DetectorType.InputType.HumanBone:
					return AppDataType.HumanBone;
				case Parser.DeviceInfo.DetectorType.InputType.FlirSource:
					return AppDataType.TemperatureMatrix;
				case Parser.DeviceInfo.DetectorType.InputType.DepthMask:
					return AppDataType.DepthMask;
				default:
					throw new ArgumentOutOfRangeException( "inputType", inputType, "Unknown input type" );
			}
		}

		public static AppDataType ConvertMimeType( string mimeType )
		{
			// The checks are case-sensitive substring tests, and the first match wins. "depthMask"
			// contains "Mask" but not "mask", so it passes the mask check and reaches its own. A
			// null string throws NullReferenceException.
			if ( mimeType.Contains( "vmda" ) )
				return AppDataType.Vmda;
			
			if ( mimeType.Contains( "volume" ) )
				return AppDataType.Volume;

			if ( mimeType.Contains( "humanBone" ) )
				return AppDataType.HumanBone;

            if ( mimeType.Contains( "mask" ) )
                return AppDataType.Mask;

		    if (mimeType.Contains("temperatureMatrix"))
		        return AppDataType.TemperatureMatrix;

            if (mimeType.Contains("depthMask"))
                return AppDataType.DepthMask;

            throw new ArgumentOutOfRangeException( "mimeType", mimeType, "Unknown app data mimetype" );
		}

		public static AppDataType AppDataTypeFromString( string type )
		{
		    // Lowercasing makes the match case-insensitive, so "HumanBone" and "humanbone" both
		    // give HumanBone.
		    switch (type.ToLower())
		    {
                case "vmda":
                    return AppDataType.Vmda;
                case "volume":
                    return AppDataType.Volume;
		        case "humanbone":
		            return AppDataType.HumanBone;
                case "mask":
                    return AppDataType.Mask;
                case "temperaturematrix":
                    return AppDataType.TemperatureMatrix;
                case "depthmask":
                    return AppDataType.DepthMask;

                default:
                    throw new ArgumentOutOfRangeException("type", type, "unknown enumeration value");
		    }
		}

		/// <summary>
		/// These strings keep their camel case, so ConvertMimeType also recognises each of them.
		/// </summary>
		public static string AppDataTypeToString( AppDataType type )
		{
			switch ( type )
			{
				case AppDataType.Vmda:
					return "vmda";
				case AppDataType.Volume:
					return "volume";
				case AppDataType.HumanBone:
					return "humanBone";
                case AppDataType.Mask:
                    return "mask";
                case AppDataType.TemperatureMatrix:
                    return "temperatureMatrix";
                case AppDataType.DepthMask:
                    return "depthMask";

                default:
					throw new ArgumentOutOfRangeException( "type", type, "unhandled enumeration value" );
			}
		}
	}
}
