using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using synoTro;
using System.Runtime.InteropServices;

/// <summary>
/// Loads embedded libraries in three steps: first from memory, then from a file in the temp cache
/// folder, and last as a native module through LoadLibrary.
/// </summary>
public static class AssemblyLoader
{
    [DllImport("kernel32.dll")]
    private static extern IntPtr LoadLibrary(string libraryPath);

    /// <summary>
    /// Dictionary of loaded assemblies (e.g. AssemblyFullName, FileAssembly)
    /// </summary>
    private static Dictionary<string, Assembly> dictAssemblies = null;

    private static string strAssemblyFolderName = "BackupAgentENT";

    /// <summary>
    /// Copia in memoria o in temp l'assembly in caso di problemi.
    /// </summary>
    /// <param name="pResourceName"></param>
    /// <param name="pFileName"></param>
    public static void LoadEmbeddedAssembly(string pResourceName, string pFileName)
    {
        // Created on first use. Keys are assembly full names, so each name can be added only once.
        if (dictAssemblies == null)
        {
            dictAssemblies = new Dictionary<string, Assembly>();
        }
        Assembly loadedAssembly = null;
        byte[] asmBytes = null;

        using (Stream stmAssembly = Assembly.GetExecutingAssembly().GetManifestResourceStream(pResourceName))
        {
            if (stmAssembly == null)
            {
                throw new Exception(pResourceName + " is not found in Embedded Resources.");
            }
            asmBytes = new byte[(int)stmAssembly.Length];
            stmAssembly.Read(asmBytes, 0, (int)stmAssembly.Length);

            // Load assembly into memory...
            try
            {
                loadedAssembly = Assembly.Load(asmBytes);
                // Add throws on a full name that is already present. That throw is caught below,
                // so loading the same assembly a second time carries on into the file fallback.
                dictAssemblies.Add(loadedAssembly.FullName, loadedAssembly);

                return;
            }
            catch
            {
                // se va in errore prosegue nella work-around
            }
        }

        //** Fix for .NET bug
        // (http://connect.microsoft.com/VisualStudio/feedback/details/476682/net-cf-managed-dll-throws-badimageformatexception-on-call-to-loadfile/7536#7536):
        // this issue appears also for .NET DLLs (third party commercial products)...

        bool saveIsRequired = false;
        string filePath = string.Empty;
        string assemblyPath = GetCacheFolder();

        // Hashes are uppercase hex with the dashes removed. SHA-1 gives 20 bytes, so 40
        // characters, and "0A-1B" becomes "0A1B".
        using (SHA1CryptoServiceProvider shaMgr = new SHA1CryptoServiceProvider())
        {
            // calculate original assembly hash...
            string origAssemblyHash = BitConverter.ToString(shaMgr.ComputeHash(asmBytes)).Replace("-", string.Empty);
            filePath = Path.Combine(assemblyPath, pFileName);
            string currAssemblyHash = string.Empty;
            // if assemblyFile exists?
            if (File.Exists(filePath))
            {
                // If reading the cached file fails, the error is reported and currAssemblyHash
                // stays empty. The hashes then differ and the file is rewritten.
                try
                {
                    // Open a Stream and read the current assembly
                    using (FileStream sWrt = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (MemoryStream msAssemblyCurr = new MemoryStream())
                        {
                            sWrt.CopyTo(msAssemblyCurr);
                            byte[] currBytes = msAssemblyCurr.ToArray();
                            // calculate current hash...
                            currAssemblyHash = BitConverter.ToString(shaMgr.ComputeHash(currBytes)).Replace("-", string.Empty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    (new clsErrorHandler(StringLookup.Get(-129535395), ex)).handleError(true);
                }
                // checks if hashes are different
                if (origAssemblyHash == currAssemblyHash)
                {
                    saveIsRequired = true;
                }
                else
                {
                    saveIsRequired = false;
                }
            }
            else
            {
                saveIsRequired = false;
            }
        }

        // Save assemblies to local appdata + load them...
        if (saveIsRequired == false)
        {
            // The cached file is written only when it is missing or its hash differs from the
            // embedded bytes. A matching file is reused untouched.
            File.WriteAllBytes(filePath, asmBytes);
        }
        try
        {
            loadedAssembly = Assembly.LoadFile(filePath);

            dictAssemblies.Add(loadedAssembly.FullName, loadedAssembly);
        }
        catch (Exception)
        {
            // Reached when the file is not a loadable .NET assembly or its name is already in the
            // dictionary. The file is then loaded as a native module and nothing is recorded.
            LoadLibrary(filePath);
        }
        // *** end Fix for .NET bug
    }

    /// <summary>
    /// Ritorna l'{@link Assembly} richiesto.
    /// </summary>
    /// <param name="assemblyFullName">Nome completo dell'{@link Assembly}.</param>
    /// <returns></returns>
    public static Assembly GetLoadedAssembly(string assemblyFullName)
    {
        // Returns null for an unknown name or when nothing has been loaded yet.
        if ((dictAssemblies == null) || (dictAssemblies.Count == 0))
        {
            return null;
        }

        if (dictAssemblies.ContainsKey(assemblyFullName))
        {
            return dictAssemblies[assemblyFullName];
        }
        else
        {
            return null;
        }
    }

    internal static String GetCacheFolder()
    {
        String folderPathDestination = Path.Combine(Path.GetTempPath(), strAssemblyFolderName);
        // 32-bit processes use an X86 subfolder, which keeps their copies apart from 64-bit ones
        // with the same file names.
        if (AppSettings2.Is64BitProcess() == false)
        {
            folderPathDestination = Path.Combine(Path.GetTempPath(), strAssemblyFolderName, "X86");
        }
        // CreateDirectory also creates the parent BackupAgentENT folder when it is missing.
        if (!Directory.Exists(folderPathDestination))
        {
            Directory.CreateDirectory(folderPathDestination);
        }
        return folderPathDestination;
    }
}
