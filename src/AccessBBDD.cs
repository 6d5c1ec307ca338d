/*
 * Keeps the app's SQLite store of patients, their sessions and each exercise's results in
 * valoracionManos.db under Unity's persistent data folder. The constructor opens the file,
 * creating the User, Sesion, Ejercicio and Ajustes tables on first run, and then checks the stored
 * version against dbVersion before any other call is made. Every query method builds a new command
 * on the one shared connection and keeps it in dbcmd, which AddParam then fills, so a command must
 * be created before its parameters are added. Most methods catch failures, log them to the Unity
 * console and return false, -1, an empty list or an empty string instead of throwing.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using Mono.Data.Sqlite;
using UnityEngine;

public class AccessBBDD
{

	/// <summary>
	/// Single connection opened by the constructor and used by every method until close() disposes
	/// it; when the file is rebuilt, the connection of the nested instance is taken over.
	/// </summary>
	private System.Data.IDbConnection dbconn;
	/// <summary>
	/// Holds the last command created. It is shared across methods, and AddParam and close() act on
	/// whatever it holds at that moment.
	/// </summary>
	private System.Data.IDbCommand dbcmd;
	/// <summary>
	/// Set true when the constructor catches an exception, so callers can check it after
	/// construction; copied from the nested instance when the file is rebuilt.
	/// </summary>
	public bool error = false;
	/// <summary>
	/// Schema version written to Ajustes when the file is created and compared by initAjustes; a
	/// mismatch makes the constructor rebuild the whole file.
	/// </summary>
	private int dbVersion = 2;

	/// <summary>
	/// Reports whether another handle holds the file by trying to open it for reading with no
	/// sharing allowed; an IOException counts as locked, and any other exception propagates to the
	/// caller.
	/// </summary>
	protected virtual bool IsFileLocked(FileInfo file)
	{
		try
		{
			using (FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
			{
				stream.Close();
			}
		}
		catch (IOException)
		{
			return true;
		}

		return false;
	}

	private void delete()
	{

	}

	/// <summary>
	/// Opens the database or creates it; on first run the four tables are created and Ajustes gets
	/// its row before the version check below reads it.
	/// </summary>
	public AccessBBDD()
	{
		try
		{
			string filepath = Application.persistentDataPath + "/valoracionManos.db";
			string conn = "URI=file:" + filepath;
			if (!File.Exists(filepath))
			{

				// col and colType are parallel lists where entry i of each gives one column's name
				// and SQL type; both are cleared between tables so the next table starts at index
				// 0.
				ArrayList col = new ArrayList(), colType = new ArrayList();
				dbconn = new SqliteConnection(conn);
				dbconn.Open();
				string aux;
				aux = "User";
				col.Add("idUser");
				col.Add("nombre");
				col.Add("fechaNacimiento");
				col.Add("sexo");
				col.Add("fecha");
				col.Add("patologia");
				col.Add("observaciones");
				col.Add("activo");
				col.Add("actualizado");
				colType.Add("INTEGER UNIQUE PRIMARY KEY AUTOINCREMENT");
				// nombre is unique, which createUser relies on when it reads the new row back by
				// name; inserting a duplicate name throws.
				colType.Add("TEXT UNIQUE");
				colType.Add("TEXT");
				colType.Add("INTEGER");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("INTEGER");
				colType.Add("INTEGER");
				CreateTable(aux, col, colType);
				col.Clear();
				colType.Clear();

				aux = "Sesion";
				col.Add("idSesion");
				col.Add("idUser");
				col.Add("listaDeJuegos");
				col.Add("brazo");
				col.Add("pathCSV");
				col.Add("observaciones");
				col.Add("finalizado");
				col.Add("fecha");
				col.Add("actualizado");
				colType.Add("INTEGER UNIQUE PRIMARY KEY AUTOINCREMENT");
				colType.Add("INTEGER");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("TEXT");
				colType.Add("INTEGER");
				CreateTable(aux, col, colType);
				col.Clear();
				colType.Clear();

				aux = "Ejercicio";
				col.Add("idEjercicio");
				col.Add("idSesion");
				col.Add("resultados");
				col.Add("actualizado");
				// Ejercicio has no key of its own; rows are found by the pair idSesion and
				// idEjercicio.
				colType.Add("INTEGER");
				colType.Add("INTEGER");
				colType.Add("TEXT");
				colType.Add("INTEGER");
				CreateTable(aux, col, colType);
				col.Clear();
				colType.Clear();

				aux = "Ajustes";
				col.Add("idioma");
				col.Add("version");
				colType.Add("INTEGER");
				colType.Add("INTEGER");
				CreateTable(aux, col, colType);

				// Without this row initAjustes would find no version, and the file would be
				// dropped and rebuilt.
				CreateAjustes();
			}
			else
			{
				// An existing file is only opened; whether its tables match is decided by the
				// version check that follows.
				dbconn = new SqliteConnection(conn);
				dbconn.Open();
			}

			bool dbInitBool = initAjustes();
			if (dbInitBool)
				UnityEngine.Debug.Log("match");
			else
				UnityEngine.Debug.Log("no init Ajustes or no match");
			// A missing or different version drops all four tables and builds the file again, as on
			// the first run, so raising dbVersion discards every stored patient, session and result.
			if (!dbInitBool)
			{
				//borrar todas las tablas
				string[] aux = new string[4] { "User", "Sesion", "Ejercicio", "Ajustes" };
				for (int i = 0; i < aux.Length; i++)
				{
					string delete = string.Format("DROP TABLE " + aux[i]);
					dbcmd = dbconn.CreateCommand();
					dbcmd.CommandText = delete;
					dbcmd.ExecuteNonQuery();
				}
				dbconn.Close();
				// With the file gone, the nested constructor takes the creation branch, writes the
				// current version and passes the check, so it does not rebuild again.
				File.Delete(filepath);
				AccessBBDD nueva = new AccessBBDD();
				// The outer instance adopts the nested instance's open connection and error flag;
				// the nested object is not used further.
				dbconn = nueva.dbconn;
				error = nueva.error;
			}
		}
		catch (Exception error) { this.error = true; UnityEngine.Debug.Log(error.Message); }
	}

	/// <summary>
	/// Inserts the settings row with language 0 and the current dbVersion; each call adds another
	/// row, and it has no catch of its own.
	/// </summary>
	public void CreateAjustes()
	{
		string insert = "insert into Ajustes (idioma, version) values ('0','" + dbVersion + "')";
		dbcmd = dbconn.CreateCommand();
		dbcmd.CommandText = insert;
		dbcmd.ExecuteNonQuery();

	}

	// ****************************ajustes

	public bool initAjustes()
	{
		try
		{
			// Column 1 of select * is version, following the creation order. With several rows the
			// last one read wins; with none the value stays -1 and the check fails. A missing
			// table throws and also returns false, which makes the constructor rebuild.
			int dbversion = -1;
			string select = "select * from Ajustes ";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			// The select is executed once as a non-query and again as a reader; only the reader's
			// rows are used.
			dbcmd.ExecuteNonQuery();
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				dbversion = reader.GetInt32(1);
			}
			reader.Close();
			
			if (dbversion == dbVersion)
				return true;
			else return false;

		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Sets idioma on every Ajustes row; returns false only when the command throws.
	/// </summary>
	public bool setLenguage(int idioma)
	{
		try
		{
			string select = "update Ajustes set idioma = " + idioma;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Returns idioma of the last Ajustes row read, 0 when the table is empty and -1 when the query
	/// throws.
	/// </summary>
	public int readLenguage()
	{
		int tmp = 0;
		try
		{
			string select = "select idioma from Ajustes ";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				tmp = reader.GetInt32(0);
			}
			reader.Close();
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return -1; }
	}

	// ****************************Usuario
	public int createUser(string nombre, string fechaNacimiento, int sexo, string patologia, string observaciones, string fecha, int activo, int actualizado)
	{
		try
		{
			// sexo, activo and actualizado are ints written into the text as quoted literals; the
			// text fields are bound as parameters.
			string insert = "insert into User (nombre,fechaNacimiento,sexo,patologia,observaciones,fecha,activo,actualizado) "
			+ "values (@nombre,@fechaNacimiento,'" + sexo + "',@patologia,@observaciones,@fecha,'" + activo + "','" + actualizado + "')";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = insert;
			AddParam("@nombre", nombre);
			AddParam("@fechaNacimiento", fechaNacimiento);
			AddParam("@patologia", patologia);
			AddParam("@observaciones", observaciones);
			AddParam("@fecha", fecha);
			dbcmd.ExecuteNonQuery();

			// The new id is read back by the unique name, so at most one row matches; a failed
			// insert throws first and -1 is returned instead.
			insert = "select idUser from User where nombre = @nombre";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = insert;
			AddParam("@nombre", nombre);
			dbcmd.ExecuteNonQuery();
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			// Stays 0 if no row matches the name.
			int idUser = 0;
			while (reader.Read())
			{
				idUser = reader.GetInt32(0);
			}
			reader.Close();
			reader = null;
			return idUser;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return -1; }
	}

	/// <summary>
	/// Rewrites the editable fields of one user by id; activo and actualizado are accepted but not
	/// written. Returns true whenever the command runs, even if no row has that id.
	/// </summary>
	public bool UpdateUser(string nombre, string fechaNacimiento, int sexo, string patologia, string observaciones, string fecha, int activo, int actualizado, int idUser)
	{
		try
		{
			string update = "update User SET nombre = @nombre, fechaNacimiento = @fechaNacimiento,"
			+ "sexo='" + sexo + "',patologia = @patologia,"
			+ "observaciones = @observaciones,fecha = @fecha WHERE idUser=" + idUser;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = update;
			AddParam("@nombre", nombre);
			AddParam("@fechaNacimiento", fechaNacimiento);
			AddParam("@patologia", patologia);
			AddParam("@observaciones", observaciones);
			AddParam("@fecha", fecha);
			dbcmd.ExecuteNonQuery();
			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Deletes a user, their sessions and every exercise of those sessions. Session ids are
	/// gathered first, because once the Sesion rows are gone the exercises can no longer be traced
	/// to the user.
	/// </summary>
	public bool BorrarUsuario(int idUser)
	{
		List<int> idSesiones = new List<int>();
		try
		{
			//Obtenemos sesiones
			string select = "select idSesion from Sesion WHERE idUser=" + idUser;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				idSesiones.Add(reader.GetInt32(0));
			}

			//borrar usuario
			select = "DELETE FROM user WHERE idUser=" + idUser;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();

			//borrar sesiones de user
			select = "DELETE FROM sesion WHERE idUser=" + idUser;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();

			//borrar ejercicios de sesiones
			for (int i = 0; i < idSesiones.Count; i++)
			{
				// One delete per session id collected above; a user with no sessions leads to no
				// exercise deletes.
				select = "DELETE FROM Ejercicio WHERE idSesion=" + idSesiones[i];
				dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = select;
				dbcmd.ExecuteNonQuery();
			}
			reader.Close();
			reader = null;
			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Returns Usuario objects for users with activo = 1, sorted by name; on a failure midway the
	/// list holds the rows read so far.
	/// </summary>
	public ArrayList listarUsuarios()
	{
		ArrayList tmp = new ArrayList();
		try
		{
			//Creo la consulta
			string select = "select idUser,nombre,sexo,patologia,observaciones,fechaNacimiento from User WHERE activo=1 ORDER BY nombre ASC";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				// Arguments are passed in the select's column order: idUser, nombre, sexo,
				// patologia, observaciones, fechaNacimiento.
				tmp.Add(new Usuario(reader.GetInt32(0), reader.GetString(1), reader.GetInt32(2), reader.GetString(3), reader.GetString(4), reader.GetString(5)));
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return tmp; }
	}


	// ****************************sesion
	public int createSesion(string idUser, string listaDeJuegos, string brazo, int finalizado, string fecha, int actualizado)
	{
		try
		{
			// observaciones starts as a single space and pathCSV is left unset until setPath;
			// idUser arrives as a string and is bound as a parameter.
			string insert = "insert into Sesion (idUser,listaDeJuegos,brazo,observaciones,finalizado,fecha,actualizado) "
			+ "values (@idUser,@listaDeJuegos,@brazo, ' ' ,'" + finalizado + "',@fecha,'" + actualizado + "')";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = insert;
			AddParam("@idUser", idUser);
			AddParam("@listaDeJuegos", listaDeJuegos);
			AddParam("@brazo", brazo);
			AddParam("@fecha", fecha);
			dbcmd.ExecuteNonQuery();
			// get the last session of the user
			insert = "select idSesion from Sesion where idUser = @idUser order by idSesion ASC";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = insert;
			AddParam("@idUser", idUser);
			dbcmd.ExecuteNonQuery();
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			int idSesion = 0;
			while (reader.Read())
			{
				idSesion = reader.GetInt32(0);
			}
			reader.Close();
			reader = null;
			return idSesion;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return -1; }
	}

	/// <summary>
	/// Lists the user's finished sessions (finalizado = 1), newest first, as Sesion objects built
	/// from id and date.
	/// </summary>
	public ArrayList selectSesion(int idUser)
	{
		ArrayList tmp = new ArrayList();
		try
		{
			//Creo la consulta
			string select = "select idSesion, fecha from Sesion where idUser='" + idUser + "' AND finalizado = 1 ORDER BY idSesion DESC";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				tmp.Add(new Sesion(reader.GetInt32(0), reader.GetString(1)));
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return tmp; }
	}

	/// <summary>
	/// Returns the arm text of one session, or an empty string when no row matches or the query
	/// fails; SQLite matches column names without regard to case.
	/// </summary>
	public string selectBrazo(int idSesion)
	{
		string tmp = "";
		try
		{
			//Creo la consulta
			string select = "select brazo from Sesion where idSEsion=" + idSesion;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				tmp = reader.GetString(0);
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return tmp; }
	}


	/// <summary>
	/// Returns the CSV path stored for a session, or an empty string when no row matches or the
	/// query fails.
	/// </summary>
	public string selectPath(int idSesion)
	{
		string tmp = "";
		try
		{
			//Creo la consulta
			string select = "select pathCSV from Sesion where idSesion=" + idSesion;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				tmp = reader.GetString(0);
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return tmp; }
	}

	/// <summary>
	/// Stores the CSV path for a session; true means the update ran, not that a row changed.
	/// </summary>
	public bool setPath(string pathCSV, int idSesion)
	{
		try
		{
			//Creo la consulta
			string select = "update Sesion set pathCSV = @pathCSV WHERE idSesion = " + idSesion;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			AddParam("@pathCSV", pathCSV);
			dbcmd.ExecuteNonQuery();

			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Returns the session's notes, or an empty string when no row matches or the query fails.
	/// </summary>
	public string selectObservaciones(int idSesion)
	{
		string tmp = "";
		try
		{
			//Creo la consulta
			string select = "select observaciones from Sesion where idSesion=" + idSesion;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				tmp = reader.GetString(0);
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return tmp; }
	}

	/// <summary>
	/// Replaces the session's notes; the text is bound as a parameter.
	/// </summary>
	public bool setObservaciones(string observaciones, int idSesion)
	{
		try
		{
			//Creo la consulta
			string select = "update Sesion set observaciones = @observaciones WHERE idSesion = " + idSesion;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			AddParam("@observaciones", observaciones);
			dbcmd.ExecuteNonQuery();

			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Marks a session finished, which is the condition selectSesion filters on.
	/// </summary>
	public bool setFinalizado(int idSesion)
	{
		try
		{
			//Creo la consulta
			string select = "update Sesion set finalizado = 1 WHERE idSesion = " + idSesion;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();

			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}


	// ****************************ejercicio
	public bool createEjercicio(Ejercicio ejer, int actualizado)
	{
		try
		{
			// The ids are written as quoted literals, and the results string, in the semicolon
			// format Ejercicio parses, is bound as a parameter.
			string insert = "insert into Ejercicio (idEjercicio,idSesion,resultados,actualizado)"
			+ " values ('" + ejer.idEjercicio + "','" + ejer.idSesion + "',@resultados,'" + actualizado + "')";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = insert;
			AddParam("@resultados", ejer.stringResultados);
			dbcmd.ExecuteNonQuery();
			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Removes every row for the given exercise in the given session; matching no rows still
	/// returns true.
	/// </summary>
	public bool deleteEjercicios(int idSesion, int idEjercicio)
	{
		try
		{
			string select = string.Format("DELETE FROM Ejercicio WHERE (idSesion = {0} AND idEjercicio = {1})", idSesion, idEjercicio);
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			return true;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); return false; }
	}

	/// <summary>
	/// Rebuilds Ejercicio objects from select *, relying on the creation order idEjercicio,
	/// idSesion, resultados; the Ejercicio constructor parses the results string. The catch closes
	/// a reader left open by a failure inside the loop.
	/// </summary>
	public List<Ejercicio> selectEjercicio(int idSesion, int idEjercicio)
	{
		List<Ejercicio> tmp = new List<Ejercicio>();
		System.Data.IDataReader reader = null;
		try
		{
			//Creo la consulta
			string select = "select * from Ejercicio where idSesion='" + idSesion + "' AND idEjercicio = " + idEjercicio;
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				Ejercicio aux = new Ejercicio(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2));
				tmp.Add(aux);
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); if (reader != null) reader.Close(); return tmp; }
	}

	/// <summary>
	/// Same as the overload above, but returns every exercise of the session.
	/// </summary>
	public List<Ejercicio> selectEjercicio(int idSesion)
	{
		List<Ejercicio> tmp = new List<Ejercicio>();
		System.Data.IDataReader reader = null;
		try
		{
			//Creo la consulta
			string select = "select * from Ejercicio where idSesion='" + idSesion + "'";
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = select;
			dbcmd.ExecuteNonQuery();
			reader = dbcmd.ExecuteReader();
			while (reader.Read())
			{
				Ejercicio aux = new Ejercicio(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2));
				tmp.Add(aux);
			}
			reader.Close();
			reader = null;
			return tmp;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); if (reader != null) reader.Close(); return tmp; }
	}

	/// <summary>
	/// Releases the shared command and connection; after this, methods that catch their exceptions
	/// fail on the null connection and return their failure value.
	/// </summary>
	public void close()
	{
		try
		{
			dbcmd.Dispose();
			dbcmd = null;
			dbconn.Dispose();
			dbconn.Close();
			dbconn = null;
		}
		catch (Exception error) { UnityEngine.Debug.Log(error.Message); }
	}

	//		PRIVATE
	private void AddParam(string name, object value)
	{
		// Attaches to whatever command dbcmd holds, so it must follow the CreateCommand of the
		// intended query; a null value is stored as an empty string.
		System.Data.IDbDataParameter param = dbcmd.CreateParameter();
		param.ParameterName = name;
		param.Value = value ?? "";
		dbcmd.Parameters.Add(param);
	}

	/// <summary>
	/// Builds "CREATE TABLE IF NOT EXISTS name(col0 type0, col1 type1, ...)" from the parallel
	/// lists; for example, Ajustes gives (idioma INTEGER, version INTEGER). Both lists must be
	/// non-empty and of equal length. Returns false after logging if execution fails.
	/// </summary>
	private bool CreateTable(string name, ArrayList col, ArrayList colType)
	{
		string query = "CREATE TABLE IF NOT EXISTS " + name + "(" + col[0] + " " + colType[0];
		for (int i = 1; i < col.Count; i++)
		{
			query += ", " + col[i] + " " + colType[i];
		}
		query += ")";
		try
		{
			dbcmd = dbconn.CreateCommand();
			dbcmd.CommandText = query;
			System.Data.IDataReader reader = dbcmd.ExecuteReader();
			reader.Close();
		}
		catch (Exception error)
		{
			UnityEngine.Debug.Log(error);
			return false;
		}
		return true;
	}
}
