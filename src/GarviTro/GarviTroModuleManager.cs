/*
 * Loads printer-specific media, bidi and printer-info components from assemblies through AppDomain
 * instance creation, and caches them so that printers naming the same module path share one
 * instance. RegisterPrinter works out a printer's media and bidi module paths and loads or reuses
 * each component. It wraps a bidi component in a LantavoBidiLoaderProxy that carries the caller's
 * handlers, stores fresh components in _loadedModules under their path, and records which path
 * each printer uses. GetPrinterMediaManager and GetPrinterBidi read those records back, and
 * UnregisterPrinter drops them and releases a module once no printer still maps to its path.
 * ReadPrinterInfo keeps its own per-module cache of info readers, which CleanupPrinterInfoReaders
 * empties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using De.Lantavo.Exceptions;
using De.GarviTro.Bidi;

namespace De.GarviTro
{
    /// <summary>
    /// A static helper class to enable the usage of special PrinterMediaManagers. This class is implemented as a
    /// singleton. The singleton instance can be accessed as follows:
    /// <code>GarviTroModuleManager printerModuleManager = GarviTroModuleManager.Instance;</code>
    /// </summary>
    public class GarviTroModuleManager : IGarviTroModuleManager
    {
        /// <summary>
        /// Declared volatile so that the unlocked null test in Instance sees a fully constructed
        /// object published by another thread.
        /// </summary>
        private static volatile GarviTroModuleManager _instance;
        /// <summary>
        /// Lock object used only while Instance creates the shared object.
        /// </summary>
        private static object _syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="GarviTroModuleManager"/> class.
        /// </summary>
        public GarviTroModuleManager()
        {
            _loadedModules = new Dictionary<string, GarviTroModule>();
            _registeredPrintersforMedia = new Dictionary<GarviTroInfo, string>();
            _registeredPrintersforBidi = new Dictionary<long, string>();

            _printerInfoReaders = new Dictionary<string, GarviTroModule>();
        }

        /// <summary>
        /// Maps a module path (Template.BidiPath combined with the module value, without any
        /// appended .dll) to the media manager and/or bidi proxy loaded from it; RegisterPrinter
        /// adds entries only on a fresh load and UnregisterPrinter removes them.
        /// </summary>
        private Dictionary<string, GarviTroModule> _loadedModules;
        /// <summary>
        /// Info readers keyed by the module name passed to ReadPrinterInfo, kept apart from
        /// _loadedModules and emptied only by CleanupPrinterInfoReaders.
        /// </summary>
        private Dictionary<string, GarviTroModule> _printerInfoReaders;
        /// <summary>
        /// Printer to media module path; the values act as reference counts, since a module is
        /// released only when no value in this map or the bidi map still equals its path.
        /// </summary>
        private Dictionary<GarviTroInfo, string> _registeredPrintersforMedia;
        /// <summary>
        /// Printer Id to bidi module path, filled only for LantavoInstalledPrinter instances.
        /// </summary>
        private Dictionary<long, string> _registeredPrintersforBidi;

        /// <summary>
        /// Gets the one and only instance of this class
        /// </summary>
        public static GarviTroModuleManager Instance
        {
            get
            {
                // The outer test skips the lock once the object exists; the inner test, inside the
                // lock, stops two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new GarviTroModuleManager();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// This method registers a printer.
        /// </summary>
        /// <param name="printerInfo">The printer info.</param>
        /// <exception cref="ArgumentNullException">printerInfo</exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void RegisterPrinter(GarviTroInfo printerInfo)
        {
            if (printerInfo == null)
            {
                throw new ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => printerInfo));
            }

            // Null handlers mean any bidi proxy is created without event subscriptions.
            this.RegisterPrinter(printerInfo, null, null, null);
        }

        /// <summary>
        /// This method registers a printer resp. its additional types.
        /// </summary>
        /// <param name="moduleName">The printer module name.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void RegisterKnownTypesForPrinterSpecificModule(string moduleName)
        {
            if (string.IsNullOrEmpty(moduleName))
            {
                throw new ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => moduleName));
            }

            AppDomain appDomain;
            // A fresh load adds the module's known types to GarviTroSpecificTypesCache; the
            // returned manager is discarded and not put in _loadedModules, and if the path is
            // already cached no types are added here.
            this.RegisterPrinterSpecificMediaModule(moduleName, out appDomain);

            // appDomain is null when moduleName was already cached, and the current domain is
            // never unloaded.
            if (appDomain != null && !appDomain.Equals(AppDomain.CurrentDomain))
            {
                AppDomain.Unload(appDomain);
            }
        }

        /// <summary>
        /// Returns the media manager for moduleName, or null when the name is empty or loading
        /// fails; a cached entry is returned without reloading. appDomain is non-null only when a
        /// fresh load was attempted, even a failed one, and RegisterPrinter relies on a null domain
        /// to avoid adding a second cache entry for the same path.
        /// </summary>
        private IGarviTroMediaManager RegisterPrinterSpecificMediaModule(string moduleName, out AppDomain appDomain)
        {
            appDomain = null;
            IGarviTroMediaManager mediaManager = null;
            if (!string.IsNullOrEmpty(moduleName))
            {
                if (!this._loadedModules.ContainsKey(moduleName))
                {
                    appDomain = AppDomain.CurrentDomain;
                    try
                    {
                        // A name with no directory part is treated as an assembly name and
                        // resolved by the loader; a name with a directory is loaded from that
                        // file. For example "C:\Mods\Foo" becomes "C:\Mods\Foo.dll", while
                        // "C:\Mods\Foo.DLL" is kept as it is because the extension test ignores
                        // case.
                        if (string.IsNullOrEmpty(Path.GetDirectoryName(moduleName)))
                        {
                            mediaManager =
                                (IGarviTroMediaManager)
                                appDomain.CreateInstanceAndUnwrap(moduleName, "De.GarviTro.Media.GarviTroSpecificsMedia");
                        }
                        else
                        {
                            if (Path.GetExtension(moduleName).ToUpperInvariant() != ".DLL")
                            {
                                // Only the local copy changes; callers still key _loadedModules by
                                // the path without the suffix.
                                moduleName += ".dll";
                            }

                            mediaManager =
                                (IGarviTroMediaManager)
                                appDomain.CreateInstanceFromAndUnwrap(moduleName, "De.GarviTro.Media.GarviTroSpecificsMedia");
                        }

                        // This call sits inside the try, so a failure in RetrieveKnownTypes is
                        // caught below and also yields null, even though the instance was already
                        // created.
                        GarviTroSpecificTypesCache.AddTypes(mediaManager.RetrieveKnownTypes());
                    }
                    catch (TypeLoadException ex)
                    {
                        // Each failure is logged and becomes a null result, with appDomain left
                        // set to the current domain.
                        mediaManager = null;
                        LantavoTracer.TraceInfo(
                            "Media handling not implemented in dll {0}. Error: {1}.",
                            moduleName,
                            ex.Message);
                    }
                    catch (FileLoadException fileEx)
                    {
                        mediaManager = null;
                        LantavoTracer.TraceInfo(
                            "Module not found for dll {0}. Error: {1}.",
                            moduleName,
                            fileEx.Message);
                    }
                    catch (FileNotFoundException fileNotFoundEx)
                    {
                        mediaManager = null;
                        LantavoTracer.TraceInfo(
                            "Module not found for dll {0}. Error: {1}.",
                            moduleName,
                            fileNotFoundEx.Message);
                    }
                    catch (BadImageFormatException badImageEx)
                    {
                        mediaManager = null;
                        LantavoTracer.TraceInfo(
                            "Module not readable for dll {0}. Error: {1}.",
                            moduleName,
                            badImageEx.Message);
                    }
                    catch (Exception ex)
                    {
                        mediaManager = null;
                        // The final catch takes every other exception, so load problems never
                        // escape this method.
                        LantavoTracer.TraceExceptionMessageAndType(ex);
                    }
                }
                else
                {
                    // Cache hit: returns whatever media manager the shared entry holds, which is
                    // null for a bidi-only entry, and leaves appDomain null.
                    mediaManager = this._loadedModules[moduleName].PrinterMediaManager;
                }
            }
            else
            {
                mediaManager = null;
            }

            return mediaManager;
        }

        /// <summary>
        /// Same load-or-reuse pattern as the media loader, but for the LantavoBidiModule type, with
        /// no known types added, and loading into usedAppDomain when one is given. appDomain starts
        /// as usedAppDomain, so for an empty name or a cache hit that value comes back unchanged.
        /// </summary>
        private IGarviTroBidi RegisterPrinterSpecificBidiModule(string moduleName, out AppDomain appDomain, AppDomain usedAppDomain)
        {
            appDomain = usedAppDomain;
            IGarviTroBidi printerBidi = null;
            if (!string.IsNullOrEmpty(moduleName))
            {
                if (!this._loadedModules.ContainsKey(moduleName))
                {
                    // Without a domain from the media load, the current domain is used.
                    if (appDomain == null)
                    {
                        appDomain = AppDomain.CurrentDomain;
                    }

                    try
                    {
                        if (string.IsNullOrEmpty(Path.GetDirectoryName(moduleName)))
                        {
                            printerBidi =
                                (IGarviTroBidi)
                                appDomain.CreateInstanceAndUnwrap(moduleName, "De.GarviTro.Bidi.LantavoBidiModule");
                        }
                        else
                        {
                            if (Path.GetExtension(moduleName).ToUpperInvariant() != ".DLL")
                            {
                                moduleName += ".dll";
                            }

                            printerBidi =
                                (IGarviTroBidi)
                                appDomain.CreateInstanceFromAndUnwrap(moduleName, "De.GarviTro.Bidi.LantavoBidiModule");
                        }
                    }
                    catch (TypeLoadException)
                    {
                        // Failures here are logged by module name only and yield null, with
                        // appDomain left as set above.
                        printerBidi = null;
                        LantavoTracer.TraceInfo("Bidi not implemented in dll {0}.", moduleName);
                    }
                    catch (FileLoadException)
                    {
                        printerBidi = null;
                        LantavoTracer.TraceInfo("Module not found for dll {0}.", moduleName);
                    }
                    catch (FileNotFoundException)
                    {
                        printerBidi = null;
                        LantavoTracer.TraceInfo("Module not found for dll {0}.", moduleName);
                    }
                    catch (BadImageFormatException)
                    {
                        printerBidi = null;
                        LantavoTracer.TraceInfo("Module not readable for dll {0}.", moduleName);
                    }
                    catch (Exception ex)
                    {
                        printerBidi = null;
                        LantavoTracer.TraceExceptionMessageAndType(ex);
                    }
                }
                else
                {
                    // The stored value is the LantavoBidiLoaderProxy built by an earlier
                    // registration, or null for a media-only entry.
                    printerBidi = this._loadedModules[moduleName].PrinterBidi;
                }
            }
            else
            {
                printerBidi = null;
            }

            return printerBidi;
        }

        /// <summary>
        /// This method registers a printer.
        /// </summary>
        /// <param name="printerInfo">The printer info.</param>
        /// <param name="bidiChangedHandler">The bidi changed handler which is called when values within the bidi
        /// module change.</param>
        /// <param name="bidiFaultedHandler">The bidi faulted handler which is called when an error happens in the
        /// bidi module.</param>
        /// <param name="printerOfflineHandler">The printer offline handler which is called when the printer goes
        /// offline or online.</param>
        /// <exception cref="ArgumentNullException">printerInfo</exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        [LantavoTraceEntryExit]
        public void RegisterPrinter(
            GarviTroInfo printerInfo,
            EventHandler<LantavoBidiChangedEventArgs> bidiChangedHandler,
            EventHandler<LantavoBidiFaultedEventArgs> bidiFaultedHandler,
            EventHandler<GarviTroIsOfflineEventArgs> printerOfflineHandler)
        {
            if (printerInfo == null)
            {
                throw new ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => printerInfo));
            }

            AppDomain appDomainMedia = null;
            AppDomain appDomainBidi = null;
            IGarviTroMediaManager mediaManager = null;
            IGarviTroBidi printerBidi = null;
            bool mediaSuccess = true;
            // Only LantavoInstalledPrinter instances get a bidi module, because the bidi
            // registration is keyed by their Id.
            LantavoInstalledPrinter installedPrinter = printerInfo as LantavoInstalledPrinter;
            // Only the first Media entry and the first Bidi entry are used; later entries of the
            // same type are ignored.
            LantavoModule mediaModule = printerInfo.Modules.FirstOrDefault(x => x.Type == LantavoModuleType.Media);
            LantavoModule bidiModule = null;
            if (installedPrinter != null)
            {
                bidiModule = printerInfo.Modules.FirstOrDefault(x => x.Type == LantavoModuleType.Bidi);
            }

            // An empty path makes the loader return null, so a printer without a media module
            // registers no media.
            string path = string.Empty;
            if (mediaModule != null)
            {
                path = Path.Combine(printerInfo.Template.BidiPath, mediaModule.Value);
            }

            mediaManager = this.RegisterPrinterSpecificMediaModule(path, out appDomainMedia);
            // Also true for a cached module, because the loader then returns the stored manager.
            mediaSuccess = mediaManager != null;

            string bidiPath = string.Empty;
            if (bidiModule != null)
            {
                bidiPath = Path.Combine(printerInfo.Template.BidiPath, bidiModule.Value);
            }

            IGarviTroBidi possibleBidi = null;
            // Equal paths mean one assembly supplies both components, so the bidi type is created
            // in the domain the media load used; two empty paths also land here and yield null
            // twice.
            if (bidiPath == path)
            {
                possibleBidi = this.RegisterPrinterSpecificBidiModule(bidiPath, out appDomainBidi, appDomainMedia);
            }
            else
            {
                possibleBidi = this.RegisterPrinterSpecificBidiModule(bidiPath, out appDomainBidi, null);
            }

            bool bidiSuccess = possibleBidi != null;
            if (possibleBidi != null)
            {
                // Exceptions from CreateBidiProxy propagate and leave nothing recorded for this
                // printer, though a fresh media load has by then added its known types.
                printerBidi = CreateBidiProxy(bidiChangedHandler, bidiFaultedHandler, printerOfflineHandler, possibleBidi);
            }

            // Both domains are non-null only when the shared path was freshly loaded, so one entry
            // holding both components is added. Example: media and bidi both "Foo" under BidiPath
            // "C:\Bidi". The first printer loads both and adds one entry at "C:\Bidi\Foo". A
            // second printer hits the cache, gets null domains and adds nothing, which keeps Add
            // from throwing on the existing key; the proxy built for it is not stored, so
            // GetPrinterBidi keeps returning the first one.
            if (appDomainMedia != null && appDomainBidi != null && bidiPath == path)
            {
                if (mediaManager != null || printerBidi != null)
                {
                    this._loadedModules.Add(Path.Combine(printerInfo.Template.BidiPath, bidiModule.Value), new GarviTroModule(appDomainMedia, mediaManager, printerBidi));
                }
            }
            else
            {
                // Separate paths get separate entries, each only when that component was freshly
                // loaded; mediaModule and bidiModule are non-null here because a freshly loaded
                // component implies a non-empty path.
                if (mediaManager != null && appDomainMedia != null)
                {
                    this._loadedModules.Add(Path.Combine(printerInfo.Template.BidiPath, mediaModule.Value), new GarviTroModule(appDomainMedia, mediaManager, null));
                }

                if (printerBidi != null && appDomainBidi != null)
                {
                    this._loadedModules.Add(Path.Combine(printerInfo.Template.BidiPath, bidiModule.Value), new GarviTroModule(appDomainBidi, null, printerBidi));
                }
            }

            // A printer key that is already present keeps the path it was first registered with.
            if (mediaSuccess && !this._registeredPrintersforMedia.Keys.Contains(printerInfo))
            {
                this._registeredPrintersforMedia.Add(printerInfo, path);
            }

            // bidiSuccess implies a non-empty bidiPath, which only exists for a
            // LantavoInstalledPrinter, so installedPrinter is non-null here.
            if (bidiSuccess && !this._registeredPrintersforBidi.ContainsKey(installedPrinter.Id))
            {
                this._registeredPrintersforBidi.Add(installedPrinter.Id, bidiPath);
            }
        }

        /// <summary>
        /// Wraps the loaded bidi component in a LantavoBidiLoaderProxy and attaches each non-null
        /// handler. If the constructor throws there is nothing to dispose; if a subscription
        /// throws, the half-built proxy is disposed before the exception is rethrown to
        /// RegisterPrinter.
        /// </summary>
        private static IGarviTroBidi CreateBidiProxy(
                                 EventHandler<LantavoBidiChangedEventArgs> bidiChangedHandler,
                                 EventHandler<LantavoBidiFaultedEventArgs> bidiFaultedHandler,
                                 EventHandler<GarviTroIsOfflineEventArgs> printerOfflineHandler,
                                 IGarviTroBidi printerBidi)
        {
            LantavoBidiLoaderProxy printerBidiLoader = null;

            try
            {
                printerBidiLoader = new LantavoBidiLoaderProxy(printerBidi);
                if (bidiChangedHandler != null)
                {
                    printerBidiLoader.BidiChanged += bidiChangedHandler;
                }

                if (bidiFaultedHandler != null)
                {
                    printerBidiLoader.BidiFaulted += bidiFaultedHandler;
                }

                if (printerOfflineHandler != null)
                {
                    printerBidiLoader.PrinterIsOffline += printerOfflineHandler;
                }
            }
            catch
            {
                if (printerBidiLoader != null)
                {
                    printerBidiLoader.Dispose();
                }

                throw;
            }

            return printerBidiLoader;
        }

        /// <summary>
        /// This method unregisters a printer.
        /// </summary>
        /// <param name="printer">The printer to unregister.</param>
        [LantavoTraceEntryExit]
        public void UnregisterPrinter(GarviTroInfo printer)
        {
            string path = string.Empty;
            // A null printer passes this cast but later reaches TryGetValue on the media map,
            // where Dictionary throws ArgumentNullException for a null key.
            var installedPrinter = printer as LantavoInstalledPrinter;

            if (installedPrinter != null)
            {
                // When the Id is not mapped, TryGetValue sets path to null, which the empty check
                // below also covers.
                this._registeredPrintersforBidi.TryGetValue(installedPrinter.Id, out path);
            }

            if (!string.IsNullOrEmpty(path))
            {
                // The mapping is removed first so that the reference checks below count only other
                // printers.
                this._registeredPrintersforBidi.Remove(installedPrinter.Id);
                {
                    // A module is released only when neither map still points at its path; if this
                    // printer's own media mapping shares the path, the release is left to the
                    // media step below.
                    if (!this._registeredPrintersforBidi.ContainsValue(path) && !this._registeredPrintersforMedia.ContainsValue(path))
                    {
                        //// remove appdomain and unload

                        GarviTroModule module = null;
                        this._loadedModules.TryGetValue(path, out module);

                        if (module != null)
                        {
                            if (module.PrinterBidi != null)
                            {
                                // The stored proxy is disposed here because, once the entry is
                                // removed, the manager holds no other reference to it.
                                module.PrinterBidi.Dispose();
                            }

                            this._loadedModules.Remove(path);

                            // Components loaded by this class go into the current domain, which is
                            // never unloaded; only a different domain is unloaded.
                            if (!module.ApplicationDomain.Equals(AppDomain.CurrentDomain))
                            {
                                AppDomain.Unload(module.ApplicationDomain);
                            }
                        }
                    }
                }
            }

            path = string.Empty;
            // Looks up by the printer object itself, so it relies on the same key equality
            // RegisterPrinter used when adding it.
            this._registeredPrintersforMedia.TryGetValue(printer, out path);

            if (!string.IsNullOrEmpty(path))
            {
                this._registeredPrintersforMedia.Remove(printer);

                // For a module shared by media and bidi, this branch also disposes the bidi proxy
                // whose release the bidi step above deferred.
                if (path != null && !this._registeredPrintersforBidi.ContainsValue(path) && !this._registeredPrintersforMedia.ContainsValue(path))
                {
                    //// remove appdomain and unload

                    GarviTroModule module = null;
                    this._loadedModules.TryGetValue(path, out module);

                    if (module != null)
                    {
                        if (module.PrinterBidi != null)
                        {
                            module.PrinterBidi.Dispose();
                        }

                        // A path enters the media map only when a media manager was obtained for
                        // it, so the entry found here carries one; its known types leave
                        // GarviTroSpecificTypesCache before the entry is dropped.
                        GarviTroSpecificTypesCache.RemoveTypes(module.PrinterMediaManager.RetrieveKnownTypes());
                        this._loadedModules.Remove(path);
                        if (!module.ApplicationDomain.Equals(AppDomain.CurrentDomain))
                        {
                            AppDomain.Unload(module.ApplicationDomain);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method returns the appropriate printer media manager.
        /// </summary>
        /// <param name="mediaGroupId">
        /// The media group id. This id is used to determine which printer media manager should be loaded.
        /// </param>
        /// <returns>
        /// The first IGarviTroMediaManager found depending on the given media group id.
        /// </returns>
        [LantavoTraceEntryExit]
        public IGarviTroMediaManager GetPrinterMediaManager(long mediaGroupId)
        {
            IGarviTroMediaManager result = null;

            // When no template matches, FirstOrDefault on the key/value pairs yields a default
            // pair with a null Value, which the null test below detects; with several matches, the
            // first in dictionary enumeration order is used.
            var path = (from current in this._registeredPrintersforMedia
                        where current.Key.Template.MediaGroupId == mediaGroupId
                        select current).FirstOrDefault().Value;

            if (path != null)
            {
                // A mapped path with no loaded entry returns null without logging.
                if (this._loadedModules.ContainsKey(path))
                {
                    result = this._loadedModules[path].PrinterMediaManager;
                }
            }
            else
            {
                LantavoTracer.TraceError("No available printer found for media group id {0}", mediaGroupId);
            }

            return result;
        }

        /// <summary>
        /// This method returns the appropriate printer bidi module.
        /// </summary>
        /// <param name="printerId">The printer id. This id is used to determine which printer bidi module should
        /// be returned.</param>
        /// <returns>The bidi module registered for the given printer id.</returns>
        [LantavoTraceEntryExit]
        public IGarviTroBidi GetPrinterBidi(long printerId)
        {
            IGarviTroBidi printerBidi = null;
            // Two lookups, printer Id to bidi path and then path to entry; if either is missing
            // the result is null. Otherwise the result is the stored proxy, or null for a
            // media-only entry.
            if (this._registeredPrintersforBidi.ContainsKey(printerId) && this._loadedModules.ContainsKey(this._registeredPrintersforBidi[printerId]))
            {
                printerBidi = this._loadedModules[this._registeredPrintersforBidi[printerId]].PrinterBidi;
            }

            return printerBidi;
        }

        /// <summary>
        /// This method closes all registered printer info readers
        /// </summary>
        public void CleanupPrinterInfoReaders()
        {
            // Only domains other than the current one are unloaded; clearing the map afterwards
            // drops every cached reader, so the next ReadPrinterInfo creates a new one.
            foreach (var loadedInfoReader in this._printerInfoReaders)
            {
                //// remove appdomain and unload
                if (!loadedInfoReader.Value.ApplicationDomain.Equals(AppDomain.CurrentDomain))
                {
                    AppDomain.Unload(loadedInfoReader.Value.ApplicationDomain);
                }
            }

            this._printerInfoReaders.Clear();
        }

        /// <summary>
        /// This method reads the given xml and deserializes it.
        /// </summary>
        /// <param name="moduleName">The module name.</param>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <returns>
        /// The deserialized xml.
        /// </returns>
        /// <exception cref="System.ArgumentException">Invalid filename</exception>
        /// <exception cref="LantavoAccessException">
        /// The file cannot be accessed.
        /// </exception>
        /// <exception cref="LantavoPathException">
        /// The file does not exist.
        /// -or-
        /// The path exceeds a system defined limit.
        /// </exception>
        [LantavoTraceEntryExit]
        public GarviTroInfo ReadPrinterInfo(string moduleName, string xmlFileName)
        {
            if (string.IsNullOrEmpty(moduleName))
            {
                throw new ArgumentException("Invalid filename", LantavoNewToolsPortable.GetMemberName(() => moduleName));
            }

            if (string.IsNullOrEmpty(xmlFileName))
            {
                throw new ArgumentException("Invalid filename", LantavoNewToolsPortable.GetMemberName(() => xmlFileName));
            }

            GarviTroInfo result = null;

            IGarviTroInfoManager printerInfoManager;
            // One reader per module name is created and then reused across calls.
            if (_printerInfoReaders.ContainsKey(moduleName))
            {
                printerInfoManager = _printerInfoReaders[moduleName].PrinterInfoManager;
            }
            else
            {
                AppDomain appDomain = AppDomain.CurrentDomain;
                // moduleName is used as an assembly name; a load failure here is not caught and
                // propagates before anything is cached.
                printerInfoManager = (IGarviTroInfoManager)appDomain.CreateInstanceAndUnwrap(moduleName, "De.GarviTro.GarviTroInfoManager");
                // The reader is cached before the file is read, so a later file error still leaves
                // it available.
                _printerInfoReaders.Add(moduleName, new GarviTroModule(appDomain, printerInfoManager));
            }

            try
            {
                // FileMode.Open makes a missing file throw FileNotFoundException, which is mapped
                // below to LantavoPathException.
                using (FileStream fs = new FileStream(xmlFileName, FileMode.Open, FileAccess.Read))
                {
                    result = printerInfoManager.DeserializeMediaInfo(fs);
                }
            }
            catch (System.Security.SecurityException ex)
            {
                // Only these three exception types are translated; others, such as
                // DirectoryNotFoundException or UnauthorizedAccessException, propagate unchanged.
                throw new LantavoAccessException(ex);
            }
            catch (PathTooLongException ex)
            {
                throw new LantavoPathException(ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new LantavoPathException(ex);
            }

            return result;
        }

        /// <summary>
        /// Cache entry pairing a domain with the components created for one module path or module
        /// name; each constructor fills a different subset and leaves the other properties null.
        /// </summary>
        private class GarviTroModule
        {
            public GarviTroModule(AppDomain applicationDomain, IGarviTroMediaManager printerMediaManager, IGarviTroBidi printerBidi)
            {
                this.ApplicationDomain = applicationDomain;
                this.PrinterMediaManager = printerMediaManager;
                this.PrinterBidi = printerBidi;
            }

            public GarviTroModule(AppDomain applicationDomain, IGarviTroInfoManager printerInfoManager)
            {
                this.ApplicationDomain = applicationDomain;
                this.PrinterInfoManager = printerInfoManager;
            }

            public AppDomain ApplicationDomain { get; private set; }

            public IGarviTroMediaManager PrinterMediaManager { get; private set; }

            public IGarviTroBidi PrinterBidi { get; private set; }

            public IGarviTroInfoManager PrinterInfoManager { get; private set; }
        }
    }
}
