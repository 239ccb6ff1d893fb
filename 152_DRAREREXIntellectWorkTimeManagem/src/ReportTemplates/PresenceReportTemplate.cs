/*
 * Prepares the data for a presence report by renaming the incoming set's first two tables to
 * Person and Data. When the intellectPath app setting is present, it also attaches each person's
 * bitmap photo. It then links the two tables by PersonID so the report can nest each person's data
 * rows under them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.IO;
using System.Configuration;
using System.Drawing;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class PresenceReportTemplate : ReportTemplate
    {
        public PresenceReportTemplate(Guid id, string name)
            : base(id, name)
        {
        }

        public override System.Data.DataSet PrepareData(System.Data.DataSet dataSet)
        {
            // The relation below and the report look tables up by these names, so table 0 must
            // hold people and table 1 their data rows; the set is changed in place and the same
            // instance is returned.
            dataSet.Tables[0].TableName = "Person";
            dataSet.Tables[1].TableName = "Data";
            //Получим фото людей
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["intellectPath"]))
            {
                string intellectFolderPath = ConfigurationManager.AppSettings["intellectPath"].ToString();
                // The Photo column exists only when the setting is present, and rows without a
                // matching bitmap file keep DBNull in it.
                dataSet.Tables[0].Columns.Add(new DataColumn("Photo", typeof(System.Drawing.Image)));

                string personId;
                string photoPath;
                Image img;
                foreach (System.Data.DataRow row in dataSet.Tables[0].Rows)
                {
                    personId = row["PersonID"].ToString();
                    // For PersonID 42 this gives the file 42.bmp under Bmp/Person inside the
                    // configured folder.
                    photoPath = Path.Combine(intellectFolderPath, "Bmp/Person", personId + ".bmp");
                    if (File.Exists(photoPath))
                    {
                        img = Image.FromFile(photoPath);
                        row.BeginEdit();
                        row["Photo"] = img;
                        row.EndEdit();
                    }
                }
            }

            // This constructor also creates constraints, so PersonID must be unique in Person and
            // every Data row's PersonID must exist in Person, or adding the relation throws.
            dataSet.Relations.AddRange(new System.Data.DataRelation[]
                                           {
                                               new DataRelation("Person2Data",
                                                                dataSet.Tables["Person"].Columns["PersonID"],
                                                                dataSet.Tables["Data"].Columns["PersonID"])
                                           });

            return dataSet;
        }

    }
}
