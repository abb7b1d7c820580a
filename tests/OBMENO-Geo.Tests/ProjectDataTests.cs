/*
 * Tests for the project data layer: the folder paths derived from the global data root, cloning
 * and copying of rover records, the user configuration, the Baustelle file lookup, moving deleted
 * files and replacing fixed-point files. Each test gets its own temporary root that ends in
 * "current" and is written into the static global settings together with a fresh user
 * configuration. All tests share that static state, so the collection attribute makes them run one
 * after another instead of in parallel.
 */
using System;
using System.IO;
using BrilaZa;
using obmeno.Util;
using Xunit;

namespace OBMENO_Geo.Tests
{
    /// <summary> The project data: folders, copies, the user configuration, import and export, what the configuration pages write </summary>
    [Collection("data root")]
    public class ProjectDataTests : IDisposable
    {
        /// <summary>
        /// The root must end in "current": CurrentToDeleted builds the target path by replacing
        /// "current" with "deleted", so the deleted copies land in a sibling folder below the same
        /// unique parent.
        /// </summary>
        private readonly string m_csRoot = Path.Combine(Path.GetTempPath(), "obmeno-test-" + Guid.NewGuid().ToString("N"), "current");

        public ProjectDataTests()
        {
            // The static fields below are read by every path property, so they are set before any
            // test body builds a project object.
            Directory.CreateDirectory(m_csRoot);
            CL_OBMENO_Pilot_Global.m_csPilotData = m_csRoot;
            // A fresh configuration keeps a Baustelle or Stab chosen by one test from leaking into
            // the paths of the next.
            CL_OBMENO_Pilot_Global.m_clUserConfig = new CL_OBMENO_Pilot_UserConfig();
        }

        public void Dispose()
        {
            // Deleting the parent of m_csRoot removes both the "current" tree and the "deleted"
            // sibling created by the move test.
            Directory.Delete(Path.GetDirectoryName(m_csRoot), true);
        }

        [Fact]
        public void Folders_are_derived_from_the_data_root_and_the_selected_Baustelle()
        {
            CL_Baustelle clBaustelle = new CL_Baustelle { Name = "B1" };
            // A Baustelle folder is the data root, then "Baustelle", then its name; for "B1" that
            // is <root>/Baustelle/B1.
            Assert.Equal(Path.Combine(m_csRoot, "Baustelle", "B1"), clBaustelle.BaustellenPath);

            // A Gewerk takes its folder from the Baustelle selected in the user configuration, so
            // that path is set before the Gewerk is constructed.
            CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path = clBaustelle.BaustellenPath;
            CL_Gewerk clGewerk = new CL_Gewerk("Kanal");
            Assert.Equal(Path.Combine(m_csRoot, "Baustelle", "B1", "Gewerk", "Kanal"), clGewerk.Path);
            Assert.Equal(clGewerk.Path, clGewerk.GewerkPath);

            Assert.Equal(Path.Combine(m_csRoot, "Rover"), new CL_Rover().DefaultPath);
            CL_Stab clStab = new CL_Stab();
            // A Stab's default path is its default name inside the rover folder <root>/Rover.
            Assert.Equal(Path.Combine(new CL_Rover().DefaultPath, clStab.DefaultName), clStab.DefaultPath);
            // The temp folder is expected without a trailing separator, so callers can append a
            // separator and a file name themselves.
            Assert.False(new BrilaZa_Tools.Dateihandling().m_csTemp.EndsWith(Path.DirectorySeparatorChar.ToString()));
        }

        [Fact]
        public void Clone_is_independent_Copy_takes_all_values_Clear_resets()
        {
            CL_Rover clRover = new CL_Rover { Name = "R1", Path = "p", APC = 0.1, Connection = new Cl_Connection(Cl_Connection.ConnectionMode.ConnTcp, "localhost", 2011, true) };
            // Clone must copy the connection deeply: changing the clone's port to 1 leaves the
            // original at 2011.
            CL_Rover clClone = clRover.Clone();
            clClone.Connection.ConnectionData.ipPort = 1;
            Assert.Equal(2011, clRover.Connection.ConnectionData.ipPort);

            CL_Rover clCopy = new CL_Rover();
            clCopy.Copy(clRover);
            // Copy overwrites the target with every value of the source, including the
            // connection's address and correction-data flag.
            Assert.Equal(("R1", "p", 0.1, "localhost", true), (clCopy.Name, clCopy.Path, clCopy.APC, clCopy.Connection.ConnectionData.ipAddress, clCopy.Connection.ConnectionData.corrDataService));

            clCopy.Clear();
            // Clear resets the strings to empty, APC to 0 and the connection mode to None, not to
            // null.
            Assert.Equal((string.Empty, string.Empty, 0.0, Cl_Connection.ConnectionMode.None), (clCopy.Name, clCopy.Path, clCopy.APC, clCopy.Connection.ConnectionData.connMode));
        }

        [Fact]
        public void User_configuration_is_written_and_read_back()
        {
            CL_OBMENO_Pilot_UserConfig clConfig = CL_OBMENO_Pilot_Global.m_clUserConfig;
            clConfig.Baustelle = new CL_Baustelle { Name = "B1", Path = "b" };
            clConfig.Stab = new CL_Stab { Name = "S2", Path = "s.xml", Hoehe = 2.0 };
            clConfig.Rover.Connection = new Cl_Connection(Cl_Connection.ConnectionMode.ConnSerial, "COM3", 9600);
            clConfig.eLanguage = aldenor.Language.eAldenorLanguage.EN;

            string csError = string.Empty;
            // SerializeXML reports success as its return value and any failure text through the
            // ref parameter.
            Assert.True(clConfig.SerializeXML(clConfig.DefaultPath, ref csError));
            CL_OBMENO_Pilot_UserConfig clRead = CL_OBMENO_Pilot_UserConfig.DeserializeXML(clConfig.DefaultPath);

            Assert.Equal(("B1", "S2", 2.0, "COM3", 9600, "EN"), (clRead.Baustelle.Name, clRead.Stab.Name, clRead.Stab.Hoehe, clRead.Rover.Connection.ConnectionData.comPort, clRead.Rover.Connection.ConnectionData.baudrate, clRead.LänderCode));
            // Reading a file that does not exist gives a default configuration, whose country code
            // is "DE".
            Assert.Equal("DE", CL_OBMENO_Pilot_UserConfig.DeserializeXML(Path.Combine(m_csRoot, "missing.xml")).LänderCode);

            // A folder named like the target file makes the write fail; the expected result is
            // false with a non-empty error text, not an exception.
            Directory.CreateDirectory(Path.Combine(m_csRoot, "dir.xml"));
            Assert.False(clConfig.SerializeXML(Path.Combine(m_csRoot, "dir.xml"), ref csError));
            Assert.NotEmpty(csError);
        }

        [Fact]
        public void Baustelle_finds_its_fixed_points_and_localisation()
        {
            string csDir = Path.Combine(m_csRoot, "Baustelle", "B1");
            Directory.CreateDirectory(csDir);
            File.WriteAllText(Path.Combine(csDir, "Punkte.KOO"), "");
            File.WriteAllText(Path.Combine(csDir, "Lage.loc_trans"), "");
            File.WriteAllText(Path.Combine(csDir, "CheckPoints.xml"), "");

            CL_Baustelle clBaustelle = new CL_Baustelle();
            // The lookup picks the .KOO file as fixed points and the .loc_trans file as
            // localisation; CheckPoints.xml in the same folder must be ignored.
            clBaustelle.GetFilenamesFromDirectory(csDir);
            Assert.Equal(("Punkte.KOO", "Lage.loc_trans"), (clBaustelle.Festpunkte, clBaustelle.Lokalisierung));
            // Looking in a folder that does not exist resets the file names to empty strings.
            clBaustelle.GetFilenamesFromDirectory(Path.Combine(m_csRoot, "none"));
            Assert.Equal(string.Empty, clBaustelle.Festpunkte);
        }

        [Fact]
        public void Deleted_element_moves_from_current_to_deleted_with_a_time_stamp_when_taken()
        {
            string csStab = Path.Combine(m_csRoot, "Rover", "Stab", "S1.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(csStab));
            File.WriteAllText(csStab, "1");
            // The file moves from the "current" tree to the same relative place under "deleted".
            BrilaZa_Tools.Dateihandling.CurrentToDeleted(csStab);
            string csDeleted = csStab.Replace("current", "deleted");
            Assert.True(File.Exists(csDeleted) && !File.Exists(csStab));

            File.WriteAllText(csStab, "2");
            // Deleting a second file of the same name must not overwrite the first deleted copy:
            // the deleted folder then holds two S1*.xml files and the plain S1.xml still holds
            // "1", so the second one is stored under a time-stamped name.
            BrilaZa_Tools.Dateihandling.CurrentToDeleted(csStab);
            Assert.Equal(2, Directory.GetFiles(Path.GetDirectoryName(csDeleted), "S1*.xml").Length);
            Assert.Equal("1", File.ReadAllText(csDeleted));
        }

        [Fact]
        public void Rover_and_Stab_files_are_written_and_read_back_as_the_pages_do()
        {
            CL_Rover clRover = new CL_Rover { Name = "R1", APC = 0.123, IsSimulator = false, Created = new DateTime(2026, 1, 2) };
            // The configuration pages store a rover in its own folder, DefaultPath/Name, with the
            // file Rover.xml inside it.
            clRover.Path = Path.Combine(clRover.DefaultPath, clRover.Name);
            clRover.Connection = new Cl_Connection(Cl_Connection.ConnectionMode.ConnTcp, "localhost", 2011, true);
            Directory.CreateDirectory(clRover.Path);
            Cl_XmlSerDeser<CL_Rover>.SerializeXmlFile(Path.Combine(clRover.Path, "Rover.xml"), clRover);

            CL_Rover clRead = Cl_XmlSerDeser<CL_Rover>.DeserializeXMLFile(Path.Combine(clRover.Path, "Rover.xml"));
            Cl_Connection.Connection_Data clData = clRead.Connection.ConnectionData;
            Assert.Equal(("R1", clRover.Path, 0.123, new DateTime(2026, 1, 2)), (clRead.Name, clRead.Path, clRead.APC, clRead.Created));
            // The nested connection data must survive the XML round trip field by field.
            Assert.Equal((Cl_Connection.ConnectionMode.ConnTcp, "localhost", 2011, true), (clData.connMode, clData.ipAddress, clData.ipPort, clData.corrDataService));

            CL_Stab clStab = new CL_Stab { Name = "Lotstock", Hoehe = 2.15 };
            // A Stab is stored as a single file DefaultPath/Name.xml directly in the Stab folder.
            clStab.Path = Path.Combine(clStab.DefaultPath, clStab.Name + ".xml");
            Directory.CreateDirectory(clStab.DefaultPath);
            Cl_XmlSerDeser<CL_Stab>.SerializeXmlFile(clStab.Path, clStab);
            CL_Stab clStabRead = Cl_XmlSerDeser<CL_Stab>.DeserializeXMLFile(clStab.Path);
            Assert.Equal(("Lotstock", clStab.Path, 2.15), (clStabRead.Name, clStabRead.Path, clStabRead.Hoehe));
        }

        [Fact]
        public void Changed_fixed_points_replace_the_old_file_and_keep_the_localisation()
        {
            string csBaustelle = Path.Combine(m_csRoot, "Baustelle", "B1");
            string csNew = Path.Combine(m_csRoot, "Neu.koo");
            Directory.CreateDirectory(csBaustelle);
            File.WriteAllText(Path.Combine(csBaustelle, "Alt.koo"), "");
            File.WriteAllText(Path.Combine(csBaustelle, "Lage.utm"), "");
            File.WriteAllText(csNew, "1 10.000 20.000 0.000");

            // Modify copies the new fixed-point file into the Baustelle folder and removes the old
            // .koo there, while the localisation file (.utm) stays.
            new BrilaZa_Tools.Dateihandling().Modify(csBaustelle, csNew);

            CL_Baustelle clBaustelle = new CL_Baustelle();
            clBaustelle.GetFilenamesFromDirectory(csBaustelle);
            Assert.Equal(("Neu.koo", "Lage.utm"), (clBaustelle.Festpunkte, clBaustelle.Lokalisierung));
            Assert.False(File.Exists(Path.Combine(csBaustelle, "Alt.koo")));

            // Passing a file that already lies in the Baustelle folder must keep its content, so
            // the old-file removal must not delete the file that is being set.
            new BrilaZa_Tools.Dateihandling().Modify(csBaustelle, Path.Combine(csBaustelle, "Neu.koo"));
            Assert.Equal("1 10.000 20.000 0.000", File.ReadAllText(Path.Combine(csBaustelle, "Neu.koo")));
        }
    }
}
