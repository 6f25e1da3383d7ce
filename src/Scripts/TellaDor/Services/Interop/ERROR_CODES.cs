namespace TellaDor.Services.Interop
{
    /// <summary>
    /// Error codes of a call to the training-management server: the answer could not be processed, or its XML
    /// document could not be read.
    /// </summary>
    public enum ERROR_CODES
    {
        GENERAL_PROCESSING_ERROR = 1,
        XML_DOCUMENT_ERROR = 2
    }
}
