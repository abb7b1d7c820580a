// Stand-in for the maker's localisation program (OBMENO_LocTabu): the height reference panel (a known height is
// measured, the difference to the measured mean is the height shift VTranslation). Issue 13 does this job; until then
// the panel throws. Its callbacks are public delegate fields: the program assigns them with = and adds them with +=.
using System;
using System.Windows.Controls;
using aldenor.Language;
using obmeno.PaL;

namespace OBMENO_LocTabu
{
    #region ==========Enums und Delegates==========

    /// <summary> Anweisung des Panels an den Benutzer </summary>
    public enum eInstruction { NoInstruktion, Messungtarten, Messung, MessungfertigTachy }

    public delegate void HeightInputFinished_delegate(bool bOkay);
    public delegate void DialogFinished_delegate(bool bOkay);
    public delegate void StartPointToSelect_delegate();
    public delegate void Instruction_delegate(eInstruction eAnweisung);

    #endregion

    /// <summary> Start des Höhenbezugs; das Programm hält nur ein Feld dieses Typs </summary>
    public class DialogHoehenbezugStart : Page { }

    /// <summary> Panel Höhenbezug: Sollhöhe eingeben, Höhe messen, Mittel und Verschiebung </summary>
    public class DialogPanelLocTabuMeasurement : Page
    {
        private const string m_csIssue = "issue 13: height reference (DialogPanelLocTabuMeasurement)";

        /// <summary> Die Sollhöhe ist eingegeben (true) oder verworfen </summary>
        public HeightInputFinished_delegate HeightInputFinished;
        /// <summary> Das Panel ist fertig (true) oder abgebrochen </summary>
        public DialogFinished_delegate DialogFinished;
        /// <summary> Der Benutzer soll den Höhenfestpunkt im Plan wählen </summary>
        public StartPointToSelect_delegate StartPointToSelect;
        /// <summary> Anweisung für den Benutzer </summary>
        public Instruction_delegate Instruction;

        public DialogPanelLocTabuMeasurement(eAldenorLanguage eSprache)
        {
            throw new NotImplementedException(m_csIssue);
        }

        /// <summary> Sollhöhe </summary>
        public double HeightDesired => throw new NotImplementedException(m_csIssue);
        /// <summary> Mittel der gemessenen Höhen </summary>
        public double Mean => throw new NotImplementedException(m_csIssue);
        /// <summary> Standardabweichung der gemessenen Höhen </summary>
        public double StdDev => throw new NotImplementedException(m_csIssue);
        /// <summary> Höhenverschiebung: Sollhöhe - Mittel </summary>
        public double VTranslation => throw new NotImplementedException(m_csIssue);
        public bool MeasurementRunning => throw new NotImplementedException(m_csIssue);

        public bool StartHöhenbezug() => throw new NotImplementedException(m_csIssue);
        /// <summary> Startet die Messung; nHeight: verfügbare Höhe des Panels </summary>
        public void MeasurementStart(int nHeight) => throw new NotImplementedException(m_csIssue);
        /// <summary> Eine gemessene Höhe </summary>
        public void MeasurementAdd(double dHöhe) => throw new NotImplementedException(m_csIssue);
        /// <summary> Der gewählte Höhenfestpunkt; false, wenn er nicht taugt </summary>
        public bool SetPoint(CL_obmenoPoint clPoint) => throw new NotImplementedException(m_csIssue);
        public void Clear() => throw new NotImplementedException(m_csIssue);
    }
}
