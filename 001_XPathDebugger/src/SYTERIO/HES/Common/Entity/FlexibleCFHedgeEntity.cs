using System;
using System.Xml;
using System.Xml.Serialization;

namespace SYTERIO.HES.Common.Entity
{
    /// <summary>
    /// Represents flexible CF hedge class definition with pertinent serializable attributes 
    /// that conforms to Syterio standards. (Header Element).
    /// </summary>
    [XmlRootAttribute("FlexibleCFHedge")]
    [Serializable()]
    public class FlexibleCFHedgeEntity
    {
        /// <summary>
        /// The NOT NULL and key notes describe the stored record; nothing here enforces them.
        /// </summary>
        private int sid;				    // Primary key		        NOT NULL
        private int hedgeReportingSpecificationID;// Foreign key      NOT NULL
        private string name;		        
        private DateTime startDate;	        // Need valid date format
        private DateTime? endDate;		    // Same
        private double hedgePercent; 
        private bool shortcutApplies; 
        private string hedgeStartDateValuationType; 
        /// <summary>
        /// Explicitly false so that a new entity serializes isPublished="false".
        /// </summary>
        private bool isPublished = false;	// Defaults to false		NOT NULL
           
        // for HES ASP.Net web gui -> every call gets this information
        private string lastCalculationStatus;
        private bool hypotheticalGenerated;
        private string retrospectiveTestType;
        private string prospectiveTestType;
        private bool? optionExcludeTimeValue;
        /// <summary>
        /// Starts as false, not null, so XmlUseCleanFairValueSpecified is true for a new entity.
        /// </summary>
        private bool? useCleanFairValue = false;
        private bool? dollarOffsetTestingStatus;
        private double? dollarOffsetTestingEffectiveness;
        private bool? regressionTestingStatus;
        private double? regressionRSquare;
        private double? regressionSlope;
        private double? regressionTTest;
        private double? regressionFTest;

        private string hedgedRiskType;
        private bool hedgingInstrumentIsOption;
        private string optionIntrinsicValueType;
        private string benchmarkInterestRate;
        private int hypotheticalIRSpreadsCurveID;
        private string hedgeReportingSpecificationName;
        private int reportingCurrencyID;
        
        /// <summary>
        /// Gets or sets SID that represents the System Identifier.
        /// </summary>
        [XmlAttributeAttribute("SID")]
        public int SID
        {
            get { return this.sid; }
            set { this.sid = value; }
        }

        /// <summary>
        /// Gets or sets hedge reporitng specification ID.
        /// </summary>
        [XmlAttributeAttribute("hedgeReportingSpecificationID")]
        public int HedgeReportingSpecificationID
        {
            get { return this.hedgeReportingSpecificationID; }
            set { this.hedgeReportingSpecificationID = value; }
        }

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets start date.
        /// </summary>
        [XmlAttributeAttribute("startDate")]
        public DateTime StartDate
        {
            get { return this.startDate; }
            set { this.startDate = value; }
        }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [XmlIgnore]
        public DateTime? EndDate
        {
            get { return this.endDate; }
            set { this.endDate = value; }
        }

        /// <summary>
        /// Gets or sets hedge percent
        /// </summary>
        [XmlAttributeAttribute("hedgePercent")]
        public double HedgePercent
        {
            get { return this.hedgePercent; }
            set { this.hedgePercent = value; }
        }

        /// <summary>
        /// Gets or set the shortcut applies.
        /// </summary>
        [XmlAttributeAttribute("shortcutApplies")]
        public bool ShortcutApplies
        {
            get { return this.shortcutApplies; }
            set { this.shortcutApplies = value; }
        }

        //
        // !!!! Xml Serializer WILL call these methods like XmlEndDate  !!!!
        //

        /// <summary>
        /// Gets or sets hedge start date valuation type
        /// </summary>
        [XmlAttributeAttribute("hedgeStartDateValuationType")]
        public string HedgeStartDateValuationType
        {
            get { return this.hedgeStartDateValuationType; }
            set { this.hedgeStartDateValuationType = value; }
        }

        /// <summary>
        /// Gets or sets the isPublished flag.
        /// </summary>
        [XmlAttributeAttribute("isPublished")]
        public bool IsPublished
        {
            get { return this.isPublished; }
            set { this.isPublished = value; }
        }

        /// <summary>
        /// Gets or sets the last calculation status.
        /// </summary>
        [XmlAttributeAttribute("lastCalculationStatus")]
        public string LastCalculationStatus
        {
            get { return this.lastCalculationStatus; }
            set { this.lastCalculationStatus = value; }
        }

        /// <summary>
        /// Gets or sets the hypothetical generated flag.
        /// </summary>
        [XmlAttributeAttribute("hypotheticalGenerated")]
        public bool HypotheticalGenerated
        {
            get { return this.hypotheticalGenerated; }
            set { this.hypotheticalGenerated = value; }
        }

        /// <summary>
        /// Gets or sets the retrospective test type.
        /// </summary>
        [XmlAttributeAttribute("retrospectiveTestType")]
        public string RetrospectiveTestType
        {
            get { return this.retrospectiveTestType; }
            set { this.retrospectiveTestType = value; }
        }

        /// <summary>
        /// Gets or sets the prospective test type.
        /// </summary>
        [XmlAttributeAttribute("prospectiveTestType")]
        public string ProspectiveTestType
        {
            get { return this.prospectiveTestType; }
            set { this.prospectiveTestType = value; }
        }
      
        /// <summary>
        /// Gets or sets the option exclude time value
        /// </summary>
        [XmlIgnore]
        public bool? OptionExcludeTimeValue
        {
            get { return this.optionExcludeTimeValue; }
            set { this.optionExcludeTimeValue = value; }
        }

        /// <summary>
        /// Gets or sets the use clean fair value
        /// </summary>
        [XmlIgnore]
        public bool? UseCleanFairValue
        {
            get { return this.useCleanFairValue; }
            set { this.useCleanFairValue = value; }
        }

        /// <summary>
        /// Gets ot sets the dollar offset testing status
        /// </summary>
        [XmlIgnore]
        public bool? DollarOffsetTestingStatus
        {
            get { return this.dollarOffsetTestingStatus; }
            set { this.dollarOffsetTestingStatus = value; }
        }

        /// <summary>
        /// Gets or sets the dollar offset testing effectiveness.
        /// </summary>
        [XmlIgnore]
        public double? DollarOffsetTestingEffectiveness
        {
            get { return this.dollarOffsetTestingEffectiveness; }
            set { this.dollarOffsetTestingEffectiveness = value; }
        }

        /// <summary>
        /// Gets or sets the regression testing status.
        /// </summary>
        [XmlIgnore]
        public bool? RegressionTestingStatus
        {
            get { return this.regressionTestingStatus; }
            set { this.regressionTestingStatus = value; }
        }

        /// <summary>
        /// Gets or sets the regression rsquare test.
        /// </summary>
        [XmlIgnore]
        public double? RegressionRSquare
        {
            get { return this.regressionRSquare; }
            set { this.regressionRSquare = value; }
        }

        /// <summary>
        /// Gets or sets the regression slope test.
        /// </summary>
        [XmlIgnore]
        public double? RegressionSlope
        {
            get { return this.regressionSlope; }
            set { this.regressionSlope = value; }
        }

        /// <summary>
        /// Gets or sets the regression t test.
        /// </summary>
        [XmlIgnore]
        public double? RegressionTTest
        {
            get { return this.regressionTTest; }
            set { this.regressionTTest = value; }
        }

        /// <summary>
        /// Gets or sets the regression f test.
        /// </summary>
        [XmlIgnore]
        public double? RegressionFTest
        {
            get { return this.regressionFTest; }
            set { this.regressionFTest = value; }
        }       

        /// <summary>
        /// Gets or sets the hedged risk type.
        /// </summary>
        [XmlAttributeAttribute("hedgedRiskType")]
        public string HedgedRiskType
        {
            get { return this.hedgedRiskType; }
            set { this.hedgedRiskType = value; }
        }

        /// <summary>
        /// Gets or sets the Hedging Instrument Is Option flag.
        /// </summary>
        [XmlAttributeAttribute("hedgingInstrumentIsOption")]
        public bool HedgingInstrumentIsOption
        {
            get { return this.hedgingInstrumentIsOption; }
            set { this.hedgingInstrumentIsOption = value; }
        }

        /// <summary>
        /// Gets or sets the option intrinsic value type.
        /// </summary>
        [XmlAttributeAttribute("optionIntrinsicValueType")]
        public string OptionIntrinsicValueType
        {
            get { return this.optionIntrinsicValueType; }
            set { this.optionIntrinsicValueType = value; }
        }

        /// <summary>
        /// Gets or sets the benchmark interest rate.
        /// </summary>
        [XmlAttributeAttribute("benchmarkInterestRate")]
        public string BenchmarkInterestRate
        {
            get { return this.benchmarkInterestRate; }
            set { this.benchmarkInterestRate = value; }
        }

        /// <summary>
        /// Gets or sets the hypothetical IR spreads Curve ID.
        /// </summary>
        [XmlAttributeAttribute("hypotheticalIRSpreadsCurveID")]
        public int HypotheticalIRSpreadsCurveID
        {
            get { return this.hypotheticalIRSpreadsCurveID; }
            set { this.hypotheticalIRSpreadsCurveID = value; }
        }


        /// <summary>
        /// Gets or set the xml dollar offset testing status.  Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("dollarOffsetTestingStatus")]
        public bool XmlDollarOffsetTestingStatus
        {
            // Reads .Value, so this throws when the field is null; the Specified flag below is
            // what keeps the serializer from calling it then.
            get { return this.dollarOffsetTestingStatus.Value; }
            // The serializer needs a setter to write the property; on read it fills the nullable
            // field.
            set { this.dollarOffsetTestingStatus = value; }
        }

        /// <summary>
        /// Gets or sets the xml dollar offset testing effectiveness. Used only for serialization support. 
        /// </summary>
        [XmlAttributeAttribute("dollarOffsetTestingEffectiveness")]
        public double XmlDollarOffsetTestingEffectiveness
        {
            get { return this.dollarOffsetTestingEffectiveness.Value; }
            set { this.dollarOffsetTestingEffectiveness = value; }
        }       

        /// <summary>
        /// Gets or sets the xml regression testing status.  Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("regressionTestingStatus")]
        public bool XmlRegressionTestingStatus
        {
            get { return this.regressionTestingStatus.Value; }
            set { this.regressionTestingStatus = value; }
        }

        /// <summary>
        /// Gets or sets the xml regression r square. Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("regressionRSquare")]
        public double XmlRegressionRSquare
        {
            get { return this.regressionRSquare.Value; }
            set { this.regressionRSquare = value; } 
        }

        /// <summary>
        /// Gets or sets the xml regression slope. Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("regressionSlope")]
        public double XmlRegressionSlope
        {
            get { return this.regressionSlope.Value; }
            set { this.regressionSlope = value; }
        }

        /// <summary>
        /// Gets or sets the xml regression t test. Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("regressionTTest")]
        public double XmlRegressionTTest
        {
            get { return this.regressionTTest.Value; }
            set { this.regressionTTest = value; }
        }

        /// <summary>
        /// Gets or sets the xml regression f test. Used only for serialized support.
        /// </summary>
        [XmlAttributeAttribute("regressionFTest")]
        public double XmlRegressionFTest
        {
            get { return this.regressionFTest.Value; }
            set { this.regressionFTest = value; }
        }

        /// <summary>
        /// Gets or sets the xml dollar offset testing status serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlDollarOffsetTestingStatusSpecified
        {
            // Property form of the Specified pattern: the attribute is written only when this
            // returns true, and it must keep the exact name of its twin plus "Specified".
            get { return this.dollarOffsetTestingStatus != null; }
        }

        /// <summary>
        /// Gets or sets the xml dollar offset testing effectiveness serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlDollarOffsetTestingEffectivenessSpecified
        {
            get { return this.dollarOffsetTestingEffectiveness != null; }
        }

        /// <summary>
        /// Gets or sets the xml regression testing status serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlRegressionTestingStatusSpecified
        {
            get { return this.regressionTestingStatus != null; }
        }

        /// <summary>
        /// Gets or sets the xml regression r square serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlRegressionRSquareSpecified
        {
            get { return this.regressionRSquare != null; }
        }

        /// <summary>
        /// Gets or sets the xml regression slope serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlRegressionSlopeSpecified
        {
            get { return this.regressionSlope != null; }
        }

        /// <summary>
        /// Gets or sets the xml regression t test serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlRegressionTTestSpecified
        {
            get { return this.regressionTTest != null;  }
        }

        /// <summary>
        /// Gets or sets the xml regression f test serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlRegressionFTestSpecified
        {
            get { return this.regressionFTest != null; }
        }


        /// <summary>
        /// Gets or sets the hedge reporting specification name
        /// </summary>
        [XmlAttributeAttribute("hedgeReportingSpecificationName")]
        public string HedgeReportingSpecificationName
        {
            get { return this.hedgeReportingSpecificationName; }
            set { this.hedgeReportingSpecificationName = value; }
        }

        /// <summary>
        /// Gets or sets the reporting currency ID.
        /// </summary>
        [XmlAttributeAttribute("reportingCurrencyID")]
        public int ReportingCurrencyID
        {
            get { return this.reportingCurrencyID; }
            set { this.reportingCurrencyID = value; }
        }

        /// <summary>
        /// Gets or sets xml end date.  Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("endDate")]
        public DateTime XmlEndDate
        {
            // Throws when endDate is null; it is guarded by XmlEndDateSpecified.
            get { return this.endDate.Value; }
            set { this.endDate = value; }
        }

        /// <summary>
        /// Gets or sets the xml use clean fair vlaue.  Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("useCleanFairValue")]
        public bool XmlUseCleanFairValue
        {
            // Depends on its Specified flag to avoid reading a null Value.
            get { return this.useCleanFairValue.Value; }
            set { this.useCleanFairValue = value; }
        }

        /// <summary>
        /// Gets or sets the xml option exlcude time value. Used only for serialization support.
        /// </summary>
        [XmlAttributeAttribute("optionExcludeTimeValue")]
        public bool XmlOptionExcludeTimeValue
        {
            get { return this.optionExcludeTimeValue.Value; }
            set { this.optionExcludeTimeValue = value; }
        }
      
        /// <summary>
        /// Gets or sets the xml end date serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlEndDateSpecified
        {
            get { return endDate != null; }
        }

        /// <summary>
        /// Gets or sets the xml option exclude time value serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlOptionExcludeTimeValueSpecified
        {
            // Goes through the public property, whereas the other flags read the backing field;
            // the result is the same.
            get { return this.OptionExcludeTimeValue != null; }
        }

        /// <summary>
        /// Gets or sets the xml use clean fair value serialization specified flag.
        /// </summary>
        [XmlIgnore]
        public bool XmlUseCleanFairValueSpecified
        {
            get { return this.UseCleanFairValue != null; }
        }
    }
}
