/*
 * Plain mutable view model: each property only reads and writes its own backing field, with no
 * checks. Unset values stay at their defaults: 0 for numbers, null for strings and
 * DateTime.MinValue for dates.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Reporting.Railway.ViewModels
{
	public class RecognizerViewModel
	{
	
		int m_compress;
		
		public Int32 Compress
		{
			set {m_compress = value;}
			get {return m_compress;}
		}
		
		
		String m_login;
		
		public String Login
		{
			set {m_login = value;}
			get {return m_login;}
		}
		
		
		String m_password;
		
		public String Password
		{
			set {m_password = value;}
			get {return m_password;}
		}
		
		
		String m_arch_password;
		
		public String ArchPassword
		{
			set {m_arch_password = value;}
			get {return m_arch_password;}
		}
		
		
		int m_cam_monitor_shift;
		
		public Int32 CamMonitorShift
		{
			set {m_cam_monitor_shift = value;}
			get {return m_cam_monitor_shift;}
		}
		
		
		int m_connection_parameters;
		
		public Int32 ConnectionParameters
		{
			set {m_connection_parameters = value;}
			get {return m_connection_parameters;}
		}
		
		
		int m_stream_number;
		
		public Int32 StreamNumber
		{
			set {m_stream_number = value;}
			get {return m_stream_number;}
		}
		
		
		
		String m_name;
		
		public String Name
		{
			set {m_name = value;}
			get {return m_name;}
		}
		
		
		
		/// <summary>
		/// Nothing here checks that PeriodFrom comes before PeriodTo.
		/// </summary>
		DateTime m_period_from;
		
		public DateTime PeriodFrom
		{
			set {m_period_from = value;}
			get {return m_period_from;}
		}
		
		
		DateTime m_period_to;
		
		public DateTime PeriodTo
		{
			set {m_period_to = value;}
			get {return m_period_to;}
		}
		
		
		
		
		
		/// <summary>
		/// All recognizers are carried in this one string field.
		/// </summary>
		String m_recognizers;
		
		public String Recognizers
		{
			set {m_recognizers = value;}
			get {return m_recognizers;}
		}
				
	}
}
