/*
 * Holds a fixed catalogue of dialog messages, each pairing a message code with a kind, a localized
 * header array and a localized text array. The catalogue is built once, when the singleton
 * Instance is created. Callers look an entry up with getMessage, which scans the list linearly and
 * returns a copy of the first entry whose code matches; a code with no entry yields a freshly
 * built unknown-error entry instead. Every header and text array holds eleven strings in one
 * shared language order, so a caller can pick a language by the same index across all entries.
 * Entries that use the same header share one array object.
 */
using System.Collections.Generic;

namespace CYVATRA.Dialogs
{
    /// <summary>
    /// Only one instance is ever built: the constructor is private and its sole call is in the
    /// Instance initializer, and that call is what fills the static messages list.
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// A static property initializer runs once, during type initialization before Instance is
        /// first read, so the list already exists when getMessage is called through Instance.
        /// </summary>
        public static Messages Instance { get; } = new Messages();

        /// <summary>
        /// Searches linearly over the 18 stored entries; for example
        /// getMessage(MessageCode.INFO_REPORT_SAVED) passes sixteen non-matching entries and
        /// returns the seventeenth. Because MessageData is a struct, the caller receives its own
        /// copy of the four fields, but header and text still point at the very arrays held in the
        /// list, so writing into those arrays changes the catalogue for every later caller.
        /// </summary>
        public MessageData getMessage(MessageCode code)
        {
            // The list is walked in insertion order, which is the order of the messages.Add calls
            // in the constructor.
            foreach (MessageData msg in messages) {
                // The first match wins, so if two entries ever carried the same code, the one
                // added later would never be returned.
                if (msg.code == code) {
                    return msg;
                }
            }

            /* Неизвестная ошибка */
            MessageData data = new MessageData() {
                type = MessageType.ERROR_TYPE,
                code = code,
                header = ErrorHeaderMsg,
                text = new string[] {   "Неизвестная ошибка",
                                        "Невідома помилка",
                                        "Unknown error",
                                        "Unknown error",
                                        "Errore sconosciuto",
                                        "Error desconocido",
                                        "Neznámá chyba",
                                        "Bilinmeyen hata",
                                        "Nieznany błąd",
                                        "Erreur inconnue",
                                        "Ismeretlen hiba"
                                    }
            };
            // Reached for CODES_COUNT, the only enum member without an entry, and for any integer
            // cast to MessageCode outside the declared range. Each such call allocates a new text
            // array, while the header reuses the shared ErrorHeaderMsg array. The entry is not
            // added to the list.
            return data;
        }

        /// <summary>
        /// Header shared by all eleven error entries, by the info entries that reuse it and by the
        /// unknown-error fallback. The eleven positions are Russian, Ukrainian, English, German,
        /// Italian, Spanish, Czech, Turkish, Polish, French and Hungarian, and every header and
        /// text array in this class follows them. A new message therefore needs exactly eleven
        /// strings in this order. As an instance field initializer, this array is already set when
        /// the constructor body reads it.
        /// </summary>
        private string[] ErrorHeaderMsg = new string[]{ "Ошибка",
                                                        "Помилка",
                                                        "Error",
                                                        "Fehler",
                                                        "Errore",
                                                        "Error",
                                                        "Chyba",
                                                        "Hata",
                                                        "Błąd",
                                                        "Erreur",
                                                        "Hiba"
                                                     };

        /// <summary>
        /// Header for the license entries INFO_LICENSE_OK, INFO_LICENSE_WRONG, INFO_LICENSE_EMPTY
        /// and QUESTION_CANCEL_ACTIVATION, all of which point at this one array. Like
        /// ErrorHeaderMsg, it is initialized before the constructor body runs, so it is not null
        /// when assigned there.
        /// </summary>
        private string[] licenseHeaderMsg = new string[]{ "Лицензия",
                                                          "Ліцензія",
                                                          "License",
                                                          "License",
                                                          "Licenza",
                                                          "Licencia",
                                                          "Licence",
                                                          "Lisans",
                                                          "Licencja",
                                                          "License",
                                                          "Engedély"
                                                        };

        /// <summary>
        /// Members take implicit values from 0 upward in declaration order, so ERROR_UNABLE_CONNECT
        /// is 0 and CODES_COUNT is 18, equal to the number of real codes. The ERROR_, INFO_ and
        /// WARNING_ prefixes are only names; the kind a caller sees comes from the type stored in
        /// each entry.
        /// </summary>
        public enum MessageCode
        {
            ERROR_UNABLE_CONNECT,
            ERROR_NO_CONNECTION,
            ERROR_NO_EXIST,
            ERROR_WRONG_PORT,
            ERROR_REPORT_FAILED,
            ERROR_FATAL,
            ERROR_EXCEL_NOT_FOUND,
            ERROR_SELECT_OTHER_FILE,
            ERROR_PURCHASE_LICENSE,
            ERROR_SELECT_OTHER_PORT,
            ERROR_CONNECT_DONGLE,
            WARNING_CANNOT_START_SYNC_READ_MODE,
            INFO_EXPORT_NO_DATA,
            INFO_LICENSE_OK,
            INFO_LICENSE_WRONG,
            INFO_LICENSE_EMPTY,
            INFO_REPORT_SAVED,
            QUESTION_CANCEL_ACTIVATION,
            /// <summary>
            /// Count sentinel; the constructor adds no entry for it, so getMessage answers it with
            /// the unknown-error fallback.
            /// </summary>
            CODES_COUNT
        }

        /// <summary>
        /// ERROR_TYPE is 0, INFO_TYPE 1 and QUESTION_TYPE 2, and TYPE_COUNT, at 3, counts them.
        /// There is no warning member.
        /// </summary>
        public enum MessageType
        {
            ERROR_TYPE,
            INFO_TYPE,
            QUESTION_TYPE,
            TYPE_COUNT
        }

        /// <summary>
        /// A value type: assigning or returning it copies the four fields, but not the arrays that
        /// header and text refer to.
        /// </summary>
        public struct MessageData
        {
            /// <summary>
            /// Kind of the message, set per entry and independent of the code's name prefix.
            /// </summary>
            public MessageType type;
            public MessageCode code;
            /// <summary>
            /// Eleven headers indexed by language position, in the same order as ErrorHeaderMsg.
            /// </summary>
            public string[] header;
            /// <summary>
            /// Eleven message texts indexed by language position, in the same order as the header
            /// arrays.
            /// </summary>
            public string[] text;
        }

        /// <summary>
        /// Static, yet assigned in the instance constructor; its contents are the insertion-ordered
        /// entries that getMessage searches.
        /// </summary>
        private static List<MessageData> messages;

        /**
          * @brief  This function initializes the messages list with raw string values.
          * @return  void.
          */
        private Messages()
        {
            messages = new List<MessageData>();

            // Declared without an initializer, so C# definite assignment requires all four fields
            // to be set before the first Add. A field added to MessageData must also be assigned
            // here, or the code will not compile. The same variable is reused for every entry; Add
            // stores a copy of the struct, so reassigning its fields afterwards leaves entries
            // already in the list unchanged.
            MessageData data;

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_UNABLE_CONNECT;
            // Stores a reference to the shared array, not a copy of it.
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Нет соединения",
                                        "Нема з'еднання",
                                        "No connection",
                                        "Kein connect",
                                        "Nessuna connessione",
                                        "Sin conexión",
                                        "Žádné připojení",
                                        "Bağlantı yok",
                                        "Brak połączenia",
                                        "Pas de connection",
                                        "Nincs kapcsolat"
                                     };
            // First entry, at index 0 of the list.
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_NO_CONNECTION;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Нет соединения. Удалённое устройство было выключено или вышло из радиуса действия сигнала.",
                                        "Немає з'єднання. Віддалене пристрій було вимкнено або вийшло з радіусу дії сигналу.",
                                        "There is no connection. Remote device was turned off or out of range of the signal.",
                                        "Es gibt keine Verbindung. Remote-Gerät wurde ausgeschaltet oder außerhalb der Reichweite des Signals gedreht.",
                                        "Nessuna connessione. Il dispositivo remoto è stato spento o fuori portata.",
                                        "No hay conexión. El dispositivo remoto estaba apagado o fuera del alcance de la señal.",
                                        "Neexistuje žádné spojení. Vzdálené zařízení bylo vypnuto nebo mimo dosah signálu.",
                                        "Bağlantı yok. Uzak cihaz kapatıldı veya sinyal menzili dışındaydı.",
                                        "Nie ma połączenia. Urządzenie zdalne zostało wyłączone lub poza zasięgiem sygnału.",
                                        "Il n'y a pas de connexion. L'appareil distant a été éteint ou hors de portée du signal.",
                                        "Nincs kapcsolat. A távoli eszközt kikapcsolták vagy a jel tartományán kívül esett."
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_NO_EXIST;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Указанный порт не существует или недоступен.",
                                        "Зазначений порт не існує або недоступний.",
                                        "The port does not exist or is unavailable.",
                                        "Der Hafen ist nicht vorhanden oder nicht verfügbar ist.",
                                        "La porta specificata non esiste o non è disponibile.",
                                        "El puerto no existe o no está disponible.",
                                        "Port neexistuje nebo není k dispozici.",
                                        "Bağlantı noktası mevcut değil veya kullanılamıyor.",
                                        "Port nie istnieje lub jest niedostępny.",
                                        "Le port n'existe pas ou n'est pas disponible.",
                                        "A port nem létezik, vagy nem érhető el."
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_WRONG_PORT;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Неправильно выбран порт",
                                        "Неправильно обраний порт",
                                        "Wrong port selected",
                                        "Wrong Port ausgewählt",
                                        "Porta selezionata errata",
                                        "Puerto incorrecto seleccionado",
                                        "Je vybrán nesprávný port",
                                        "Yanlış bağlantı noktası seçildi",
                                        "Wybrano zły port",
                                        "Mauvais port sélectionné",
                                        "Helytelen port van kiválasztva"
                                     };
            messages.Add(data);


            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_REPORT_FAILED;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Ошибка генерации отчета",
                                        "Помилка при генерації звіту",
                                        "Report generation failed",
                                        "Report generation failed",
                                        "Errore di generazione del rapporto",
                                        "Error al generar el informe",
                                        "Generování zprávy se nezdařilo",
                                        "Rapor oluşturma başarısız oldu",
                                        "Wygenerowanie raportu nie powiodło się",
                                        "La génération du rapport a échoué",
                                        "A jelentések létrehozása nem sikerült"
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_FATAL;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Критическая ошибка",
                                        "Критична помилка",
                                        "Fatal error",
                                        "Fatal error",
                                        "Errore fatale",
                                        "Error fatal",
                                        "Fatální chyba",
                                        "Ölümcül hata",
                                        "Błąd krytyczny",
                                        "Erreur fatale",
                                        "Fatális hiba"
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_EXCEL_NOT_FOUND;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Excel не обнаружен",
                                        "Excel не знайдено",
                                        "Excel not found",
                                        "Excel not found",
                                        "Excel non trovato",
                                        "Excel no encontrado",
                                        "Excel nebyl nalezen",
                                        "Excel bulunamadı",
                                        "Nie znaleziono programu Excel",
                                        "Excel introuvable",
                                        "Az Excel nem található"
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_SELECT_OTHER_FILE;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Пожалуйста, выберите другое имя файла",
                                        "Будь ласка, виберіть інше ім'я файла",
                                        "Please select another file name",
                                        "Please select another file name",
                                        "Scegli un altro nome di file",
                                        "Seleccione otro nombre de archivo",
                                        "Vyberte jiný název souboru",
                                        "Lütfen başka bir dosya adı seçin",
                                        "Wybierz inną nazwę pliku",
                                        "Veuillez sélectionner un autre nom de fichier",
                                        "Válasszon másik fájlnevet"
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_PURCHASE_LICENSE;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Пожалуйста, приобретите лицензию для использования этой функциональности!",
                                        "Будь ласка, придбайте ліцензію для використання цієї функціональності!",
                                        "Please purchase license to use this functionality!",
                                        "Please purchase license to use this functionality!",
                                        "Acquista una licenza per utilizzare questa funzionalità!",
                                        "Adquiera una licencia para utilizar esta función.",
                                        "Chcete-li používat tuto funkci, zakupte si licenci!",
                                        "Bu işlevi kullanmak için lütfen lisans satın alın!",
                                        "Aby korzystać z tej funkcji, kup licencję!",
                                        "Veuillez acheter une licence pour utiliser cette fonctionnalité!",
                                        "Kérjük, vásároljon licencet a funkció használatához!"
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_SELECT_OTHER_PORT;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Пожалуйста, выберите разные COM-порты!",
                                        "Будь ласка, виберіть різні COM порти!",
                                        "Please select different COM ports!",
                                        "Please select different COM ports!",
                                        "Si prega di scegliere diverse porte COM!",
                                        "Seleccione diferentes puertos COM.",
                                        "Vyberte prosím jiné porty COM!",
                                        "Lütfen farklı COM bağlantı noktalarını seçin!",
                                        "Wybierz inne porty COM!",
                                        "Veuillez sélectionner différents ports COM!",
                                        "Válasszon különböző COM portokat!"
                                     };
            messages.Add(data);

            data.type = MessageType.ERROR_TYPE;
            data.code = MessageCode.ERROR_CONNECT_DONGLE;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Пожалуйста, подключите еще один адаптер для одновременной работы большего количества устройств!",
                                        "Будь ласка, під'єднайте ще один адаптер для одночасної роботи більшої кількості пристроїв!",
                                        "Please plug one more LE adapter to use more devices!",
                                        "Please plug one more LE adapter to use more devices!",
                                        "Si prega di collegare un altro adattatore per utilizzare più dispositivi contemporaneamente!",
                                        "¡Conecte un adaptador LE más para usar más dispositivos!",
                                        "Chcete-li používat více zařízení, připojte prosím ještě jeden adaptér LE!",
                                        "Daha fazla cihaz kullanmak için lütfen bir LE adaptörü daha takın!",
                                        "Podłącz jeszcze jeden adapter LE, aby korzystać z większej liczby urządzeń!",
                                        "Veuillez brancher un autre adaptateur LE pour utiliser plus d'appareils!",
                                        "Kérjük, csatlakoztasson még egy LE adaptert több eszköz használatához!"
                                     };
            messages.Add(data);

            // Carries INFO_TYPE but reuses the error header rather than a header of its own.
            data.type = MessageType.INFO_TYPE;
            data.code = MessageCode.INFO_EXPORT_NO_DATA;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Данные для экспорта отсутствуют",
                                        "Дані для експорта відсутні",
                                        "No data to export",
                                        "No data to export",
                                        "Nessun dato di esportazione disponibile",
                                        "No hay datos para exportar",
                                        "Žádná data k exportu",
                                        "Dışa aktarılacak veri yok",
                                        "Brak danych do wyeksportowania",
                                        "Aucune donnée à exporter",
                                        "Nincs exportálható adat"
                                     };
            messages.Add(data);

            data.type = MessageType.INFO_TYPE;
            // Although the code name says warning, MessageType has no warning kind, so this entry
            // carries INFO_TYPE together with the error header.
            data.code = MessageCode.WARNING_CANNOT_START_SYNC_READ_MODE;
            data.header = ErrorHeaderMsg;
            data.text = new string[]{   "Невозможно включить режим синхронного чтения: у устройств разное количество измерений",
                                        "Неможливо увімкнути режим синхронного читання: у пристроїв різна кількість вимірювань",
                                        "Cannot start synchronized read mode: the devices hold different numbers of readings",
                                        "Synchroner Lesemodus kann nicht gestartet werden: die Geräte haben unterschiedlich viele Messwerte",
                                        "Impossibile avviare la lettura sincronizzata: i dispositivi hanno un numero diverso di letture",
                                        "No se puede iniciar la lectura sincronizada: los dispositivos tienen distinto número de lecturas",
                                        "Synchronizované čtení nelze spustit: zařízení mají různý počet měření",
                                        "Senkronize okuma başlatılamıyor: cihazlardaki okuma sayıları farklı",
                                        "Nie można włączyć odczytu synchronicznego: urządzenia mają różną liczbę pomiarów",
                                        "Impossible de démarrer la lecture synchronisée : les appareils n'ont pas le même nombre de mesures",
                                        "A szinkron olvasás nem indítható: az eszközök mérésszáma eltérő"
                                     };
            messages.Add(data);

            data.type = MessageType.INFO_TYPE;
            data.code = MessageCode.INFO_LICENSE_OK;
            // First of the three license-result entries; each of them stores the same
            // licenseHeaderMsg array object.
            data.header = licenseHeaderMsg;
            data.text = new string[]{   "Лицензия принята! Приложение будет закрыто. Пожалуйста, запустите его снова.",
                                        "Ліцензія прийнята! Програма буде закрита. Будь ласка, запустіть її знову.",
                                        "License accepted! Application will now exit. Please restart it again.",
                                        "License accepted! Application will now exit. Please restart it again.",
                                        "Licenza accettata! L'applicazione verrà chiusa. Si prega di riavviarlo.",
                                        "¡Licencia aceptada! La aplicación saldrá ahora. Reinícielo de nuevo.",
                                        "Licence přijata! Aplikace bude nyní ukončena. Restartujte to prosím znovu.",
                                        "Lisans kabul edildi! Uygulama şimdi çıkacak. Lütfen yeniden başlatın.",
                                        "Licencja zaakceptowana! Aplikacja zostanie teraz zamknięta. Uruchom ponownie.",
                                        "Licence acceptée! L'application va maintenant se fermer. Veuillez le redémarrer.",
                                        "Engedély elfogadva! Az alkalmazás most kilép. Kérjük, indítsa újra."
                                     };
            messages.Add(data);

            data.type = MessageType.INFO_TYPE;
            data.code = MessageCode.INFO_LICENSE_WRONG;
            data.header = licenseHeaderMsg;
            data.text = new string[]{   "Лицензия не принята! Пожалуйста, введите корректный код активации.",
                                        "Ліцензія не прийнята! Будь ласка, введіть коректний код активації.",
                                        "License is not accepted! Please supply correct activation code.",
                                        "License is not accepted! Please supply correct activation code.",
                                        "Licenza non accettata! Inserisci il codice di attivazione corretto.",
                                        "¡No se acepta la licencia! Proporcione el código de activación correcto",
                                        "Licence není akceptována! Zadejte správný aktivační kód.",
                                        "Lisans kabul edilmiyor! Lütfen doğru aktivasyon kodunu girin.",
                                        "Licencja nie została zaakceptowana! Podaj prawidłowy kod aktywacyjny.",
                                        "La licence n'est pas acceptée! Veuillez fournir le code d'activation correct.",
                                        "A licenc nem fogadható el! Kérjük, adja meg a helyes aktiválási kódot."
                                     };
            messages.Add(data);

            data.type = MessageType.INFO_TYPE;
            data.code = MessageCode.INFO_LICENSE_EMPTY;
            data.header = licenseHeaderMsg;
            data.text = new string[]{   "Пожалуйста, введите код активации!",
                                        "Будь ласка, введіть код активації!",
                                        "Please supply correct activation code.",
                                        "Please supply correct activation code.",
                                        "Inserisci l'acqua di attivazione!",
                                        "Proporcione el código de activación correcto.",
                                        "Zadejte správný aktivační kód.",
                                        "Lütfen doğru aktivasyon kodunu girin.",
                                        "Podaj prawidłowy kod aktywacyjny.",
                                        "Veuillez fournir le code d'activation correct.",
                                        "Kérjük, adja meg a helyes aktiválási kódot."
                                     };
            messages.Add(data);

            data.type = MessageType.INFO_TYPE;
            data.code = MessageCode.INFO_REPORT_SAVED;
            // The only entry with an inline header array, built here once and referenced by no
            // other entry.
            data.header = new string[]{ "Отчёт",
                                        "Звіт",
                                        "Report",
                                        "Report",
                                        "Rapporto",
                                        "Reporte",
                                        "Zpráva",
                                        "Rapor",
                                        "Raport",
                                        "Rapport",
                                        "Jelentés"
                                      };
            // Each string contains a {0} composite-format placeholder, so the caller has to pass
            // the text through a formatting call with one argument. For example,
            // string.Format(text[2], path) gives "Report saved to " followed by the path; shown
            // unformatted, the braces appear literally.
            data.text = new string[]{   "Отчёт сохранён в {0}",
                                        "Звіт збережено до {0}",
                                        "Report saved to {0}",
                                        "Report saved to {0}",
                                        "Rapporto salvato in {0}",
                                        "Reporte guardado en {0}",
                                        "Zpráva uložena na {0}",
                                        "Rapor, {0} konumuna kaydedildi",
                                        "Raport zapisany w {0}",
                                        "Rapport enregistré dans {0}",
                                        "A jelentés elmentve ide: {0} "
                                     };
            messages.Add(data);

            // The only QUESTION_TYPE entry in the catalogue.
            data.type = MessageType.QUESTION_TYPE;
            data.code = MessageCode.QUESTION_CANCEL_ACTIVATION;
            data.header = licenseHeaderMsg;
            data.text = new string[]{   "Отменить активацию?",
                                        "Скасувати активацію?",
                                        "Are you sure to cancel?",
                                        "Are you sure to cancel?",
                                        "Annullare l'attivazione?",
                                        "¿Cancelar activación?",
                                        "Zrušit aktivaci?",
                                        "Aktivasyon iptal edilsin mi?",
                                        "Anulować aktywację?",
                                        "Annuler l'activation?",
                                        "Visszavonja az aktiválást?"
                                     };
            // Last entry; the list now holds 18 entries, one for each MessageCode member except
            // CODES_COUNT.
            messages.Add(data);
        }
    }
}
