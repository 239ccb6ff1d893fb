/*
 * Shows hosts found on the network in an owner-drawn combo box, with either one entry per host or
 * one per domain. A HostDetector callback fills m_hosts, a map from domain to host names, and
 * inserts a matching indicator item. Switching SelectionMode rebuilds the item list from that map.
 * SelectedHostName translates between the two modes, caching one random host pick per domain in
 * m_domainSelected and m_hostSelected. The detector runs only while a window handle exists, and
 * never in the designer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Collections.Generic;

using GuiClient;
using garvito.ngp.Common;

namespace ManagementConsole
{
	public class HostSelectorComboBox : ComboBox
	{
		#region selection mode enum
		/// <summary>
		/// SelectionMode accepts E_NONE but has no case for it: the value is stored and the items
		/// stay as they were. SelectedHostName then returns an empty string, and setting it does
		/// nothing.
		/// </summary>
		public enum ESelectionMode
		{
			E_NONE,
			E_BY_HOST,
			E_BY_DOMAIN
		}
		#endregion

		#region private constants
		private const int LISTEN_PORT = 20004;
		#endregion
		
		#region private variables
		private ESelectionMode m_selectionMode = ESelectionMode.E_BY_HOST;
		/// <summary>
		/// Each list is created together with its first host, so no list here is empty, and a host
		/// appears at most once per domain.
		/// </summary>
		private Dictionary<string, List<string>> m_hosts = new Dictionary<string,List<string>>();
		/// <summary>
		/// Cache of the last domain-to-host pick, shared by SelectHostFromDomain and the
		/// SelectedHostName setter so that repeated reads in domain mode return the same host.
		/// </summary>
		private string m_domainSelected = null;
		private string m_hostSelected = null;
		private GuiClient.HostDetector m_hostDetector = null;
		#endregion
		
		#region constructor and destructor
		public HostSelectorComboBox():base()
		{
			// OnHostDetected re-invokes itself on the control's thread when it is called from
			// another thread.
			m_hostDetector = new HostDetector(new HostDetector.HostDetectedHandler(OnHostDetected));
			DrawItem += new DrawItemEventHandler(DrawItemHandler);
			TextUpdate += new EventHandler(SelectorTextUpdate);
			HandleCreated += new EventHandler(HostSelectorComboBox_HandleCreated);
			HandleDestroyed += new EventHandler(HostSelectorComboBox_HandleDestroyed);
			// Owner drawing makes DrawItemHandler paint every item; the gray domain suffixes and
			// bracketed domain names come only from there.
			this.DrawMode = DrawMode.OwnerDrawFixed;
		}
		#region event handlers

		void HostSelectorComboBox_HandleDestroyed(object sender, EventArgs e)
		{
			// Pairs with Start in the HandleCreated handler, so detection runs only while a handle
			// exists for OnHostDetected to Invoke on.
			m_hostDetector.Stop();
		}

		void HostSelectorComboBox_HandleCreated(object sender, EventArgs e)
		{
			// This is important! otherwise DesignTime won't work!
			if (!DesignMode)
			{
				m_hostDetector.Start();
			}
		}

		#endregion
		~HostSelectorComboBox()
		{
		}
		#endregion
		
		#region public interface
		public ESelectionMode SelectionMode
		{
			get
			{
				return m_selectionMode;
			}
			set
			{
				if (m_selectionMode == value) 
				{
					return;	//do nothing
				}
				m_selectionMode = value;
				
				// Switching carries the current choice across: a host in the text becomes its
				// domain, and a domain becomes a host picked by SelectHostFromDomain.
				switch (m_selectionMode)
				{
					case ESelectionMode.E_BY_DOMAIN:
					{
						string currentHost = Text;
						string currentDomain = SelectDomainFromHost(currentHost);
						// Domain mode is a fixed list, so the text can only be one of the rebuilt
						// DomainIndicator items; the rebuild must run before the search below can
						// find anything.
						DropDownStyle = ComboBoxStyle.DropDownList;
						RenewIndication();
						foreach (DomainIndicator item in Items)
						{
							if (item.DomainName == currentDomain)
							{
								SelectedItem = item;
								break;
							}
						}
					}
					break;
					case ESelectionMode.E_BY_HOST:
					{
						string currentDomain = Text;
						string currentHost;
						currentHost = SelectHostFromDomain(currentDomain);
						DropDownStyle = ComboBoxStyle.DropDown;
						// Host mode stays editable so any host name can be typed; the text is set
						// before the items are rebuilt.
						Text = currentHost;
						RenewIndication();
					}
					break;
				}
			}
		}

        public string SelectedHostName
		{
			get
			{
				switch (m_selectionMode)
				{
					case ESelectionMode.E_BY_HOST:
					{
						return Text;
					}
					case ESelectionMode.E_BY_DOMAIN:
					{
						// Yields the cached host if the domain has not changed since the last
						// pick, otherwise a new random host of that domain.
						return SelectHostFromDomain(Text);
					}
					default:
					{
						return "";
					}
				}
			}
			set
			{
				switch (m_selectionMode)
				{
					case ESelectionMode.E_BY_HOST:
					{
						Text = value;
					}break;
					case ESelectionMode.E_BY_DOMAIN:
					{
						// Storing the pair in the cache makes the getter return exactly this host
						// rather than a random one; an unknown host gives the empty string as
						// domain.
						var domain = SelectDomainFromHost(value);
						Text = domain;
						m_domainSelected = domain;
						m_hostSelected = value;
					}break;
					default:
					{
						return;
					}
				}
			}
		}
		#endregion
		

		private void OnHostDetected(string domainName, string hostName)
		{
            if (this.InvokeRequired)
			{
				// Invoke blocks until the UI thread has run the call, so this path changes m_hosts
				// and Items on that thread.
				this.Invoke(new HostDetector.HostDetectedHandler(OnHostDetected), new object[] {domainName, hostName});
				return;
			}

			// lock "hosts", just in case
			lock (m_hosts)
			{
				if (!m_hosts.ContainsKey(domainName)) 
				{
					m_hosts.Add(domainName, new List<string>());
				}
				// Remove then Add keeps each host once and moves a re-detected host to the end of
				// its domain's list.
				m_hosts[domainName].Remove(hostName);
				m_hosts[domainName].Add(hostName);
			}
			// In domain mode a further host of a known domain finds the existing DomainIndicator
			// and adds nothing.
			AddIndicator(domainName, hostName);
		}

		private void RenewIndication()
		{
			// In host mode the rebuild gives one HostIndicator per host, in domain mode one
			// DomainIndicator per domain; the default case logs and stops at the first domain.
			Items.Clear();
			foreach (string currentDomain in m_hosts.Keys)
			{
				switch (m_selectionMode)
				{
					case ESelectionMode.E_BY_HOST:
						{
						foreach (string currentHost in m_hosts[currentDomain])
						{
							AddIndicator(currentDomain, currentHost);
						}
						} break;
						
					case ESelectionMode.E_BY_DOMAIN:
					{
						AddIndicator(currentDomain, "");
					}break;
					
					default:
					{
						Utils.Log("Selection mode not supported: ", m_selectionMode.ToString());
						return;
					}
				}
			}
		}
		
		// on failure it gives the place where to insert indication
		private bool FindIndicator(string domainName, string hostName, ref int insertionIndex)
		{
			// Ends one past the last item of the same domain (host mode) or the last
			// DomainIndicator (domain mode), or 0 if none matched. Example in host mode with items
			// A/h1, A/h2, B/h3 and a new A/h4: matches at 0 and 1 leave 1, the increment gives 2,
			// so h4 goes right after h2 and the items stay grouped by domain.
			insertionIndex = -1;
			lock (this)
			{
				for (int i = 0; i < Items.Count; i++)
				{
					switch (m_selectionMode)
					{
						case ESelectionMode.E_BY_HOST:
						{
							HostIndicator hostIndicator = Items[i] as HostIndicator;
							if (hostIndicator != null && domainName == hostIndicator.DomainName) 
							{
								if (hostName == hostIndicator.HostName) 
								{
									return true;
								}
								insertionIndex = i;
							}
						}break;
						
						case ESelectionMode.E_BY_DOMAIN:
						{
							DomainIndicator domainIndicator = Items[i] as DomainIndicator;
							if (domainIndicator!=null)
							{
								if (domainName == domainIndicator.DomainName) 
								{
									return true;
								}
								insertionIndex = i;
							}
						}break;
					}
				}
			}
			insertionIndex++;
			return false;
		}
		
		private void AddIndicator(string domainName, string hostName)
		{
			int insertionIndex = -1;
			lock (this)
			{
				// An existing item leaves Items untouched, so repeated detections of the same host
				// add no duplicate entries.
				if (!FindIndicator(domainName, hostName, ref insertionIndex))
				{
					Object item = null;
					switch (m_selectionMode)
					{
						case ESelectionMode.E_BY_HOST:
							{
								item = new HostIndicator(domainName, hostName);
							}
							break;
						case ESelectionMode.E_BY_DOMAIN:
							{
								item = new DomainIndicator(domainName);
							}
							break;
					}
					// item stays null in E_NONE mode, so nothing is inserted.
					if (item != null)
					{
						Items.Insert(insertionIndex, item);
					}
				}
			}
		}

		private void DrawItemHandler(object sender, DrawItemEventArgs e)
		{
			// Index -1 has no item behind it, so there is nothing to draw.
			if (e.Index == -1)
			{
				return;
			}
			object item = Items[e.Index];
			e.DrawBackground();
			switch (m_selectionMode)
			{
				case ESelectionMode.E_BY_HOST:
				{
					HostIndicator hostIndicator = item as HostIndicator;
					if (hostIndicator == null)
					{
						return;
					}
					string suffix = "<" + hostIndicator.DomainName + ">";
					Size suffixSize = TextRenderer.MeasureText(suffix, e.Font);
					Rectangle bounds = new Rectangle();
					bounds = e.Bounds;
					// Right-aligns the gray domain suffix: with a 200-pixel-wide item and a
					// 60-pixel suffix it starts at x = 140, while the host name is drawn from the
					// left edge.
					bounds.X = bounds.Width - suffixSize.Width;
					e.Graphics.DrawString(item.ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds);
					e.Graphics.DrawString(suffix, e.Font, new SolidBrush(Color.Gray), bounds);
				}
				break;
				
				case ESelectionMode.E_BY_DOMAIN:
				{
					// Domain names are shown in angle brackets, like the suffix in host mode.
					string domain = "<" + item.ToString() + ">";
					e.Graphics.DrawString(domain, e.Font, new SolidBrush(e.ForeColor), e.Bounds);
				}
				break;
			}
			e.DrawFocusRectangle();
		}

		private string SelectHostFromDomain(string domainName)
		{
			// Returns the cached host while the same domain is asked for, so the random choice
			// below is made only when the domain changes.
			if (m_domainSelected != null && m_domainSelected == domainName)
			{
				return m_hostSelected;
			}
			if (!m_hosts.ContainsKey(domainName))
			{
				return "";
			}
			List<string> hosts = m_hosts[domainName];
			Random rand = new Random();
			m_domainSelected = domainName;
			// The list has at least one host because OnHostDetected adds one to each list it
			// creates.
			m_hostSelected = hosts[rand.Next(hosts.Count)];
			return m_hostSelected;
		}
		
		private string SelectDomainFromHost(string hostName)
		{
            // Searches every domain in turn; the first domain that lists the host wins, and an
            // unknown host gives the empty string.
            foreach (KeyValuePair<string, List<string>> pair in m_hosts)
            {
                foreach (string s in pair.Value)
                {
                    if (s == hostName) { return pair.Key; }
                }
            }
            return "";
        }

		private void SelectorTextUpdate(object sender, EventArgs e)
		{
			// Upper-cases the typed text; assigning Text moves the caret, so its position is saved
			// and restored.
			int selectionStart = SelectionStart;
			Text = Text.ToUpper();
			SelectionStart = selectionStart;
		}
	}
}
