/*
 * Holds all user-facing texts in one static table of rows: key, Romanian, Russian. A key-to-row
 * dictionary built once is used to find a row, and each instance only picks the column for its
 * language. Other code reads texts through the static CurrentLocalizationHelper, so the localized
 * attributes and converters show whatever language that helper holds at the moment they read it.
 * Unknown keys come back unchanged, so a missing text shows its key instead of failing.
 */
using System.Collections.Generic;

namespace BELRETOR.Forms.Localization
{
    /// <summary>
    /// The program's texts in Romanian ("ro") and Russian ("ru"), by key.
    /// </summary>
    public class LocalizationHelper
    {
        /// <summary>
        /// This is shared by every caller. It must be set before any localized attribute or
        /// converter reads a text, because they use it without a null check.
        /// </summary>
        public static LocalizationHelper CurrentLocalizationHelper { get; set; }

        /// <summary>
        /// This is a column index into Texts, where 0 is the key, 1 is Romanian and 2 is Russian.
        /// </summary>
        private readonly int column;

        public LocalizationHelper(string language)
        {
            // Only the exact, case-sensitive "ru" picks Russian. "RU", any other code and null all
            // get Romanian.
            column = language == "ru" ? 2 : 1;
        }

        /// <summary>
        /// The text of key in this helper's language; an unknown key is given back as it is.
        /// </summary>
        public string this[string key]
        {
            get
            {
                int row;
                // Example: with "ru", key "No" is row 1, so the result is Texts[1, 2], "Нет". The
                // lookup is case-sensitive, so "no" is unknown and comes back as "no". A null key
                // makes TryGetValue throw.
                return Rows.TryGetValue(key, out row) ? Texts[row, column] : key;
            }
        }

        // key, Romanian, Russian
        private static readonly string[,] Texts =
        {
            { "Yes", "Da", "Да" },
            { "No", "Nu", "Нет" },
            { "Cancel", "Anulare", "Отмена" },
            { "Settings", "Setări", "Настройки" },
            { "Ahtung", "Atenție", "Внимание" },
            { "CloseTemplateTab", "BELRETOR TaxPayer", "BELRETOR TaxPayer" },
            { "Documents", "Documente", "Документы" },
            { "Deleting", "Ștergere", "Удаление" },

            // Start, database, login
            { "DatabaseIsUsed", "Baza de date nu poate fi deschisă: este folosită de alt program sau este deteriorată.", "Не удаётся открыть базу данных: она используется другой программой или повреждена." },
            { "DataBaseFileNotFound", "Fișierul bazei de date nu a fost găsit în dosarul anterior.", "Файл базы данных не найден в прежней папке." },
            { "OverrideFileMsg", "În dosarul nou există deja o bază de date", "В новой папке уже есть база данных" },
            { "DBMove", "Baza de date se mută din:{0}în dosarul:{1}", "База данных переносится из:{0}в папку:{1}" },
            { "OverrideDB", "Înlocuiește baza de date din dosarul nou", "Заменить базу данных в новой папке" },
            { "ChangeDB", "Folosește baza de date aflată deja în dosarul nou", "Использовать базу данных, уже находящуюся в новой папке" },
            { "CancelOverrideDB", "Anulare (programul se închide)", "Отмена (программа будет закрыта)" },
            { "CopyFails", "Nu s-a reușit copierea bazei de date în dosarul nou.", "Не удалось скопировать базу данных в новую папку." },
            { "DeleteFails", "Nu s-a reușit ștergerea bazei de date din dosarul anterior.", "Не удалось удалить базу данных из прежней папки." },
            { "DirectoryNotExist", "Dosarul indicat nu există.", "Указанная папка не существует." },
            { "AdminCreated", "A fost creat administratorul implicit", "Создан администратор по умолчанию" },
            { "DefaultCredentials", "Pentru intrare folosiți datele implicite:{0}Utilizator: {1}Parola: {2}", "Для входа используйте данные по умолчанию:{0}Пользователь: {1}Пароль: {2}" },
            { "AdminFail", "Nu s-a reușit crearea administratorului implicit.", "Не удалось создать администратора по умолчанию." },
            { "LoginFails", "Nume de utilizator sau parolă greșită.", "Неверное имя пользователя или пароль." },
            { "DataBaseChecked", "Baza de date a fost verificată.", "Проверка базы данных завершена." },

            // Documents
            { "Saving", "Se salvează documentul...", "Сохранение документа..." },
            { "Saved", "Documentul a fost salvat", "Документ сохранён" },
            { "DocumentNotSaved", "Documentul nu a fost salvat", "Документ не сохранён" },
            { "SaveChanges", "Salvați modificările documentului?", "Сохранить изменения документа?" },
            { "IncorectXML", "Fișierul XML nu corespunde formularului.", "XML-файл не соответствует форме." },
            { "ValidationPased", "Documentul a trecut verificarea.", "Документ прошёл проверку." },
            { "LoadedRows", "Afișate {0} din {1} documente", "Показано {0} из {1} документов" },
            { "NothingFound", "Nu a fost găsit nimic.", "Ничего не найдено." },
            { "SearchImposible", "Pentru căutare alegeți tipul documentului.", "Для поиска выберите тип документа." },
            { "DeleteQuiz", "Ștergeți documentul selectat?", "Удалить выбранный документ?" },

            // Updates and constants
            { "NewConstants", "Au apărut constante noi.{0}Doriți să le completați acum?", "Появились новые константы.{0}Заполнить их сейчас?" },
            { "NotFoundAnyConstant", "Nu a fost găsită nicio constantă.", "Не найдено ни одной константы." },
            { "TempatesUpdated", "Formularele au fost actualizate", "Шаблоны обновлены" },
            { "UpdateNotNecesary", "Nu există actualizări noi.", "Новых обновлений нет." },
            { "UploadingUpdates", "Încărcarea actualizărilor", "Загрузка обновлений" },
            { "UploadedUpdates", "Au fost încărcate {0} formulare.", "Загружено шаблонов: {0}." },
            { "SavingUpdates", "Se salvează actualizările...", "Сохранение обновлений..." },
            { "ReadingDataFromServer", "Se citesc datele de pe server...", "Получение данных с сервера..." },
            { "ReadingDataFromFile", "Se citesc datele din fișier...", "Чтение данных из файла..." },
            { "ErrorSavingUpdates", "Eroare la salvarea actualizărilor", "Ошибка сохранения обновлений" },
            { "ErrorGettingRemote", "Eroare la primirea actualizărilor de la server: ", "Ошибка получения обновлений с сервера: " },
            { "FileUpdateFail", "Actualizarea din fișier a eșuat: ", "Ошибка обновления из файла: " },
            { "IncorectUpdateFile", "Fișierul de actualizare este incorect: ", "Неверный файл обновления: " },

            // Users, Excel
            { "UserAllreadyExist", "Un utilizator cu acest nume există deja.", "Пользователь с таким именем уже существует." },
            { "MustRemainAtLeastOneAdmin", "Trebuie să rămână cel puțin un administrator.", "Должен остаться хотя бы один администратор." },
            { "DeleteQuizUser", "Ștergeți utilizatorul selectat?", "Удалить выбранного пользователя?" },
            { "PasswordChanged", "Parola a fost schimbată", "Пароль изменён" },
            { "NoExcelCfg", "Pentru acest formular nu există configurare Excel. Configurați-o mai întâi.", "Для этой формы нет настройки Excel. Сначала выполните настройку." },
            { "NoExcelCfgTtl", "Configurare Excel lipsă", "Нет настройки Excel" },
            { "ProcessingFile", "Se prelucrează fișierul {0}...", "Обработка файла {0}..." },

            // Settings dialog
            { "AppSettings", "Setările programului", "Настройки программы" },
            { "InterfaceLanguage", "Limba interfeței", "Язык интерфейса" },
            { "InterfaceLanguageDescription", "Limba interfeței programului; se aplică la următoarea pornire.", "Язык интерфейса программы; применяется при следующем запуске." },
            { "UpdateServiceUrl", "Adresa serviciului de actualizare", "Адрес службы обновлений" },
            { "UpdateServiceUrlDescription", "Adresa serviciului web de la care se primesc formularele noi.", "Адрес веб-службы, с которой загружаются новые шаблоны." },
            { "DataBasePath", "Dosarul bazei de date", "Папка базы данных" },
            { "DataBasePathDescription", "Dosarul bazei de date; la schimbare baza de date se mută la următoarea pornire.", "Папка базы данных; при изменении база данных переносится при следующем запуске." },
            { "ExcelConfigPath", "Dosarul configurărilor Excel", "Папка настроек Excel" },
            { "ExcelConfigPathDescription", "Dosarul în care se păstrează legăturile câmpurilor cu celulele Excel.", "Папка, в которой хранятся привязки полей к ячейкам Excel." },
            { "DecimalDelimier", "Separatorul zecimal", "Десятичный разделитель" },
            { "DecimalDelimierDescription", "Separatorul zecimal al numerelor citite din fișierele Excel.", "Десятичный разделитель чисел, читаемых из файлов Excel." },
            { "AutoUpdate", "Actualizare automată", "Автоматическое обновление" },
            { "AutoUpdateDescription", "Verifică periodic dacă există formulare noi.", "Периодически проверять наличие новых шаблонов." },
            { "AutoUpdateTime", "Intervalul actualizării (minute)", "Интервал обновления (минуты)" },
            { "AutoUpdateTimeDescription", "La câte minute se verifică actualizările.", "Через сколько минут проверять обновления." },
            { "AutoProxy", "Proxy automat", "Автоматический прокси" },
            { "AutoProxyDescription", "Da: se folosesc setările proxy ale sistemului; Nu: adresa, portul și contul de mai jos.", "Да: используются системные настройки прокси; Нет: адрес, порт и учётная запись ниже." },
            { "ProxyIP", "Adresa proxy", "Адрес прокси" },
            { "ProxyIPDescription", "Adresa IP sau numele serverului proxy.", "IP-адрес или имя прокси-сервера." },
            { "ProxyPort", "Portul proxy", "Порт прокси" },
            { "ProxyPortDescription", "Portul serverului proxy.", "Порт прокси-сервера." },
            { "ProxyUser", "Utilizatorul proxy", "Пользователь прокси" },
            { "ProxyUserDescription", "Numele utilizatorului pentru serverul proxy.", "Имя пользователя для прокси-сервера." },
            { "ProxyPassword", "Parola proxy", "Пароль прокси" },
            { "ProxyPasswordDescription", "Parola utilizatorului serverului proxy.", "Пароль пользователя прокси-сервера." },
        };

        // Declared after Texts: static fields are set in the order written.
        private static readonly Dictionary<string, int> Rows = IndexTexts();

        /// <summary>
        /// Maps each key to its row once. A duplicate key makes Add throw while the type
        /// initializes, and after that every use of LocalizationHelper throws
        /// TypeInitializationException.
        /// </summary>
        private static Dictionary<string, int> IndexTexts()
        {
            var rows = new Dictionary<string, int>();
            // GetLength(0) is the number of rows, and column 0 of each row is its key.
            for (int i = 0; i < Texts.GetLength(0); i++)
                rows.Add(Texts[i, 0], i);
            return rows;
        }
    }
}
