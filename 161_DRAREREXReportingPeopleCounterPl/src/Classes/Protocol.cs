/*
 * Holds one recognition record and turns it into display text: camera, time, action, face
 * attributes, temperature, candidate Hits and two photo strings, on top of the person fields
 * inherited from PersonData. Each enum attribute has a paired read-only *DisplayName property that
 * calls DisplayName with the "PeopleCounter" section. AllCharacteristics reuses those paired
 * properties and the inherited FullName to build one HTML fragment of labelled values for a report
 * cell. Every property is computed on each read, so nothing is cached and changes to the setters
 * show up at once.
 */
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Localization;
using System;
using System.Web;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    /// <summary>
    /// One recognized-face record; each attribute left unset (0, the older contract's none) shows as an
    /// empty display name.
    /// </summary>
    public class Protocol : PersonData
    {
        public Guid id { get; set; }

        public string camera_id { get; set; }

        public string camera_name { get; set; }

        /// <summary>
        /// Read-only alias of camera_name; camera_id plays no part in it.
        /// </summary>
        public string Camera
        {
            get
            {
                return camera_name;
            }
        }

        public DateTime timestamp { get; set; }

        public ActionType Action { get; set; }

        public string ActionDisplayName
        {
            get
            {
                // The default check runs before DisplayName is called, so the lookup never happens
                // for an unset value; the other *DisplayName properties below follow the same
                // pattern.
                return (Action == default(ActionType)) ? (string.Empty) : Action.DisplayName("PeopleCounter");
            }
        }

        /// <summary>
        /// AllCharacteristics treats an age of exactly 0 as "no age" and leaves it out.
        /// </summary>
        public double age { get; set; }

        public Gender gender { get; set; }

        public string GenderDisplayName
        {
            get
            {
                return (gender == default(Gender)) ? (string.Empty) : gender.DisplayName("PeopleCounter");
            }
        }

        public Emotion emotion { get; set; }

        public string EmotionDisplayName
        {
            get
            {
                return (emotion == default(Emotion)) ? (string.Empty) : emotion.DisplayName("PeopleCounter");
            }
        }

        public Glasses glasses { get; set; }

        public string GlassesDisplayName
        {
            get
            {
                return (glasses == default(Glasses)) ? (string.Empty) : glasses.DisplayName("PeopleCounter");
            }
        }

        public FacialHair facialHair { get; set; }

        public string FacialHairDisplayName
        {
            get
            {
                return (facialHair == default(FacialHair)) ? (string.Empty) : facialHair.DisplayName("PeopleCounter");
            }
        }

        public HairColor hairColor { get; set; }

        public string HairColorDisplayName
        {
            get
            {
                return (hairColor == default(HairColor)) ? (string.Empty) : hairColor.DisplayName("PeopleCounter");
            }
        }

        public HairType hairType { get; set; }

        public string HairTypeDisplayName
        {
            get
            {
                return (hairType == default(HairType)) ? (string.Empty) : hairType.DisplayName("PeopleCounter");
            }
        }

        public Headwear headwear { get; set; }

        public string HeadwearDisplayName
        {
            get
            {
                return (headwear == default(Headwear)) ? (string.Empty) : headwear.DisplayName("PeopleCounter");
            }
        }

        public Liveness liveness { get; set; }

        public string LivenessDisplayName
        {
            get
            {
                return (liveness == default(Liveness)) ? (string.Empty) : liveness.DisplayName("PeopleCounter");
            }
        }

        public Evasion evasion { get; set; }

        public string EvasionDisplayName
        {
            get
            {
                return (evasion == default(Evasion)) ? (string.Empty) : evasion.DisplayName("PeopleCounter");
            }
        }

        /// <summary>
        /// A temperature of exactly 0 is treated as "no reading" and is left out of
        /// AllCharacteristics.
        /// </summary>
        public double temperature { get; set; }
        /// <summary>
        /// Candidate matches for this record, each with its own similarity score and person
        /// details.
        /// </summary>
        public Hits[] Hits { get; set; }
        public string Photo { get; set; }

        public string ReferencePhoto { get; set; }


        /// <summary>
        /// Each labelled part is built separately and stays empty when its value is unset; the
        /// label comes from SharpShooterMultiLanguage in bold, followed by ": " and the value.
        /// </summary>
        public string AllCharacteristics
        {
            get
            {
                // Age is shown with two decimals in the current culture, e.g. 34.5 becomes
                // "34.50".
                string age = this.age != 0
                        ? "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "Age", "Age") + "</b>: " + string.Format("{0:0.00}", this.age)
                        : "";
                string gender = this.gender == default(Gender)
                                    ? ""
                                    : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "gender", "gender")
                                    + "</b>: " + GenderDisplayName;
                string emotion = this.emotion == default(DRAREREX.Intellect.PeopleCounter.classes.Emotion)
                                     ? ""
                                     : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "emotion", "emotion") + "</b>: "
                                     + EmotionDisplayName;
                string glasses = this.glasses == default(Glasses)
                               ? ""
                               : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "glasses", "glasses")
                               + "</b>: " + GlassesDisplayName;
                string facialHair = this.facialHair == default(FacialHair)
                               ? ""
                               : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "facialHair", "facialHair")
                               + "</b>: " + FacialHairDisplayName;
                string hairColor = this.hairColor == default(HairColor)
                ? ""
                : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "hairColor", "hairColor")
                + "</b>: " + HairColorDisplayName;
                string hairType = this.hairType == default(HairType)
                ? ""
                : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "hairType", "hairType")
                + "</b>: " + HairTypeDisplayName;
                string hearwear = this.headwear == default(Headwear)
                ? ""
                : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "headwear", "headwear")
                + "</b>: " + HeadwearDisplayName;
                string liveness = this.liveness == default(Liveness)
                ? ""
                : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "liveness", "liveness")
                + "</b>: " + LivenessDisplayName;
                string evasion = this.evasion == default(Evasion)
                ? ""
                : "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "evasion", "evasion")
                + "</b>: " + EvasionDisplayName;
                // FullName is trimmed only for the emptiness test; the untrimmed name is
                // HTML-encoded before it is inserted. Its label comes from the "GridColumn"
                // section rather than "PeopleCounter".
                string fullName = (!string.IsNullOrEmpty(this.FullName.Trim()))
                                ? "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "PersonFullName", "PersonFullName") + "</b>: " + HttpUtility.HtmlEncode(this.FullName)
                                : "";
                // One decimal plus "°C", e.g. 36.64 becomes "36.6°C".
                string temp = (this.temperature != 0)
                        ? "<b>" + SharpShooterMultiLanguage.GetInstance().GetString("PeopleCounter", "Temperature", "Temperature") + "</b>: " + string.Format("{0:0.0}{1}", this.temperature, "°C")
                        : "";
                // Parts alternate between a "&nbsp;" separator and a "<br/>" separator, so the
                // values are laid out in pairs per line. A part that is present keeps its own
                // separator even when its partner is missing. For example, with only age 30 and a
                // gender set, the result is the age part, then "&nbsp;", then the gender part,
                // then "<br/>", then the closing "<br/><br/>". A record with nothing set still
                // yields "<br/><br/>".
                return
                    (!string.IsNullOrEmpty(fullName) ? fullName + "<br/>" : "")
                + (!string.IsNullOrEmpty(age) ? age + "&nbsp;" : "")
                + (!string.IsNullOrEmpty(gender) ? gender + "<br/>" : "")
                + (!string.IsNullOrEmpty(emotion) ? emotion + "&nbsp;" : "")
                + (!string.IsNullOrEmpty(glasses) ? glasses + "<br/>" : "")
                + (!string.IsNullOrEmpty(facialHair) ? facialHair + "&nbsp;" : "")
                + (!string.IsNullOrEmpty(hairColor) ? hairColor + "<br/>" : "")
                + (!string.IsNullOrEmpty(hairType) ? hairType + "&nbsp;" : "")
                + (!string.IsNullOrEmpty(hearwear) ? hearwear + "<br/>" : "")
                + (!string.IsNullOrEmpty(liveness) ? liveness + "&nbsp;" : "")
                + (!string.IsNullOrEmpty(evasion) ? evasion + "<br/>" : "")
                + (!string.IsNullOrEmpty(temp) ? temp + "&nbsp;" : "")
                + "<br/><br/>";


            }
        }
    }
}
