/*
 * Shows one colony resource in a panel. Start takes the tooltip and ColonyObjectUI from the same
 * object and the StatManager from the object tagged DatabaseManager. Each frame, Update copies
 * that resource's production and consumption figures for each source into protected fields.
 * Subclasses choose the resource in their own Start after calling base.Start. In their Update they
 * call base.Update first so the fields are current, then write a summary to the UI count and
 * rebuild the tooltip from StatToString lines. StatToString returns an empty string for a zero
 * value, which the subclasses use to tell whether a tooltip section got any lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUI : MonoBehaviour
{
	/// <summary>
	/// The resource that Update queries. It is Morale until a subclass overwrites it in its own
	/// Start, which runs before the first Update.
	/// </summary>
	protected EResource m_eResource = EResource.Morale;
	/// <summary>
	/// Fixed description that the subclasses put at the top of the tooltip; each subclass's text
	/// ends in a blank line, so the source lines start apart from it.
	/// </summary>
	protected string m_szBaseText = "Default Text\n\n";
	protected TooltipTrigger m_tooltip = null;
	protected ColonyObjectUI m_UI = null;
	protected StatManager m_StatManager = null;

	/// <summary>
	/// Per-source figures refreshed each frame by Update. The Subtotal fields hold the
	/// StatManager's own Subtotal figure, not a sum of the fields above.
	/// </summary>
	protected int m_nProducedFromBuilding = 0;
	protected int m_nProducedFromFeature = 0;
	protected int m_nProducedFromPolicies = 0;
	protected int m_nProducedFromTech = 0;
	protected int m_nProducedFromEvents = 0;
	protected int m_nProducedSubtotal = 0;
	protected int m_nConsumedFromBuilding = 0;
	protected int m_nConsumedFromFeature = 0;
	protected int m_nConsumedFromPolicies = 0;
	protected int m_nConsumedFromTech = 0;
	protected int m_nConsumedFromEvents = 0;
	protected int m_nConsumedSubtotal = 0;
	protected int m_nTotal = 0;

	protected virtual void Start()
	{
		m_tooltip = GetComponent<TooltipTrigger>();
		m_UI = GetComponent<ColonyObjectUI>();
		// Without an object tagged DatabaseManager the StatManager stays null, and the panel is
		// disabled, since the subclasses' Update reads it unchecked.
		var oDB = GameObject.FindGameObjectWithTag("DatabaseManager");
		if (oDB) {
			m_StatManager = oDB.GetComponent<StatManager>();
		}
		enabled = m_StatManager != null;
	}

	protected virtual void Update()
	{
		if (m_tooltip == null) return;
		if (m_StatManager == null) return;
		if (m_UI == null) return;

		//Update from game session
		m_nProducedFromBuilding = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Building);
		m_nProducedFromFeature = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Feature);
		m_nProducedFromPolicies = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Policy);
		m_nProducedFromTech = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Tech);
		m_nProducedFromEvents = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Event);
		m_nProducedSubtotal = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Subtotal);
		m_nConsumedFromBuilding = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Building);
		m_nConsumedFromFeature = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Feature);
		m_nConsumedFromPolicies = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Policy);
		m_nConsumedFromTech = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Tech);
		m_nConsumedFromEvents = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Event);
		m_nConsumedSubtotal = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Subtotal);
		// The overall total is read as the SurplusTotal source under Production; it is not derived
		// here from the two subtotals.
		m_nTotal = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.SurplusTotal);
	}

	/// <summary>
	/// Formats one italic tooltip line ending in a newline, e.g. ("Buildings", 3) gives
	/// "&lt;i&gt;Buildings: +3&lt;/i&gt;". A value of 0 returns an empty string, so that line is
	/// left out.
	/// </summary>
	protected string StatToString(string szStatname, int nValue, EStatSigned eSign = EStatSigned.Normal)
	{
		var szResult = string.Empty;
		if (nValue != 0) {
			szResult += "<i>"+szStatname+": ";
			switch (eSign) {
			case EStatSigned.None:
				szResult += nValue.ToString();
				break;
			case EStatSigned.Normal:
				if (nValue > 0) {
					szResult += "+";
				}
				szResult += nValue.ToString();
				break;
			// Inverted shows consumption as a loss: 2 prints as -2 and -3 as +3, because the
			// flipped sign is followed by the absolute value. None prints the plain number, so 4
			// shows as 4 and -4 as -4.
			case EStatSigned.Inverted:
				if (nValue > 0) {
					szResult += "-";
				} else {
					szResult += "+";
				}
				szResult += Mathf.Abs(nValue).ToString();
				break;
			}
			szResult += "</i>\n";
		}
		return szResult;
	}
}
