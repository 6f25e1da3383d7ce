namespace TellaDor
{
    /// <summary>
    /// Identification data of a person logged by biometry: the fingerprint in the formats the
    /// Socrates server takes, and the CPF (brazilian id number).
    /// </summary>
    public interface IFingerPrintInfo
    {
        string FingerprintTextFIR { get; set; }

        string FingerprintBase64JPG { get; set; }

        string FingerprintBase64WSQ { get; set; }

        string CPF { get; set; }
    }
}
