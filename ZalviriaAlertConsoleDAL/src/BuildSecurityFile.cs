/*
 * Writes and reads an ESecurityFileInfo as an encrypted file. Save serializes the object to a
 * string, encrypts it with the key from SecurityFileInfoKey and writes it to the path; Load
 * reverses those steps. Both use the same key, so a file reads back only with the key it was
 * written with. Failures are logged and mapped to CommunicationException or DatabaseException.
 */
namespace Zalviria.Alert.Console.DAL
{
    using Zalviria.Alert.Common.Communication;
    using Zalviria.Alert.Common.Entites;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Utilities;
    using System;
    using System.ServiceModel;
    using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;

    public class BuildSecurityFile : DALBase, IDisposable
    {
        public BuildSecurityFile()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Fixed key shared by Save and Load; changing it leaves Load unable to decrypt files
        /// written with the earlier key.
        /// </summary>
        public string SecurityFileInfoKey
        {
            get
            {
                return "SECURITY_FILE_KEY_PLACEHOLDER";
            }
        }

        public void Save(ESecurityFileInfo securtyFileInfo, string filePath)
        {
            try
            {
                string data = WinUtility.Serialize(securtyFileInfo);
                string encryptedData = CryptoUtility.Encrypt(data, this.SecurityFileInfoKey);
                WinUtility.Write(filePath, encryptedData);
            }
            catch (FaultException exp)
            {
                // FaultException derives from System.ServiceModel.CommunicationException and so
                // from SystemException, which is why it is caught before the SystemException
                // clause. Its message is passed on in the aliased CommunicationException.
                LogHelper.WriteLog(exp);
                throw new CommunicationException(exp.Message);
            }
            catch (SystemException exp)
            {
                // Any other SystemException, such as an IOException from the file write, is
                // reported with code 105.
                LogHelper.WriteLog(exp);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(1550, "Error while loading security file information.");
            }
        }

        public ESecurityFileInfo Load(string filePath)
        {
            ESecurityFileInfo secFileInfo = null;
            try
            {
                string encryptedData = WinUtility.Read(filePath);
                string data = CryptoUtility.Decrypt(encryptedData, this.SecurityFileInfoKey);
                // Deserialization runs on the decrypted text, so a file not produced by Save fails
                // in Decrypt or here.
                secFileInfo = WinUtility.Deserialize<ESecurityFileInfo>(data);
            }
            catch (FaultException exp)
            {
                LogHelper.WriteLog(exp);
                throw new CommunicationException(exp.Message);
            }
            catch (SystemException exp)
            {
                LogHelper.WriteLog(exp);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(1550, "Error while loading security file information.");
            }
            return secFileInfo;
        }
    }
}
