using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference
{
    /// <summary>SOAP client proxy of the tax authority's template update service.</summary>
    [WebServiceBinding(Name = "UpdateServiceSoap", Namespace = "http://tempuri.org/")]
    public class UpdateService : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/GetActiveTemplatesList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TemplateHeader[] GetActiveTemplatesList()
        {
            object[] results = this.Invoke("GetActiveTemplatesList", new object[0]);
            return (TemplateHeader[])results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/UploadActiveTemplates", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UploadEnvelope UploadActiveTemplates(string[] taxIds)
        {
            object[] results = this.Invoke("UploadActiveTemplates", new object[] { taxIds });
            return (UploadEnvelope)results[0];
        }
    }

    /// <summary>A template the service offers: its TaxId, name, version and category path.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class TemplateHeader
    {
        public string TaxId { get; set; }

        public string FullName { get; set; }

        public short Version { get; set; }

        public string[] Categories { get; set; }
    }

    /// <summary>A template's header and its serialized template data.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class TemplateExportBlock
    {
        public TemplateHeader Header { get; set; }

        public byte[] TemplateData { get; set; }
    }

    /// <summary>The templates asked for and the classifiers their fields link to.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class UploadEnvelope
    {
        public TemplateExportBlock[] TemplateBlocks { get; set; }

        public Classifier[] Classifiers { get; set; }
    }

    /// <summary>
    /// A classifier: its id and rows. Rows from the service have the columns DisplayValue and
    /// KeyValue; rows read from the local database have Key and Value.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Classifier
    {
        public short ClassifierId { get; set; }

        public DataTable ClassifierData { get; set; }
    }
}
