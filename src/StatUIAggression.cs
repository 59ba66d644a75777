/*
 * Shows the Aggression resource with the plain total as the UI count. The tooltip lists production
 * sources, including a Pollution figure fetched separately, then consumption sources, then the
 * total.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIAggression : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Aggression;
		// Set after base.Start, so it replaces the default text before the first Update. The text
		// describes bands from 0 to 10 that the player reads against the total.
		m_szBaseText = "A meassure of how agressive the ecosystem is towards the colony."
		+ "\n0: No attacks.\n1-3: Attack every 3 sessions.\n4-6: Attack every 2 sessions."
		+ "\n7-9: Attack ever session.\n10: Almost non-stop attacks.\n\n"
		+ "If the colony's Defence is higher than Aggression, the attacks will be "
		+ "repelled without incident.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update from game session
		var nPolluted = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Pollution);

		//Update UI
		m_UI.SetCount(m_nTotal.ToString());

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// nBeginning marks where the production lines begin. A blank line is added only if at
		// least one nonzero source was appended, so an empty section leaves no gap.
		var nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding, EStatSigned.Normal);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature, EStatSigned.Normal);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech, EStatSigned.Normal);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies, EStatSigned.Normal);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents, EStatSigned.Normal);
		m_tooltip.text += StatToString("Pollution", nPolluted, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		nBeginning = m_tooltip.text.Length;
		// Consumption lines use Inverted, so a positive consumed amount such as 2 reads as -2.
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The total is printed without a forced sign, so 3 reads as Total: 3 while the source
		// lines above read +3.
		m_tooltip.text += "<b>Total: "+m_nTotal+"</b>";
	}
}
