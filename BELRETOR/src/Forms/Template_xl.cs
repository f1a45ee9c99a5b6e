/*
 * Gives a template a lazily created Excel data configuration. On first read, it takes the base
 * configuration's Fields and Tables lists by reference instead of copying them. A value set
 * through the setter is returned as is, with no link to the base configuration.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace BELRETOR.Forms
{
    [Serializable]
    public class Template_xl : Template
    {
        Data.DataConfiguration_xl dataConfig_xl;
        public Data.DataConfiguration_xl DataConfig_xl {
            get {
                if (dataConfig_xl == null) {
                    dataConfig_xl = new Data.DataConfiguration_xl();
                    dataConfig_xl.Fields = base.DataConfig.Fields; // atribuim prin referinta, pentru conservarea DataFunctions-urilor
                    dataConfig_xl.Tables = base.DataConfig.Tables;
                }
                return dataConfig_xl;
            }
            set {
                dataConfig_xl = value;
            }
        }
    }
}
