-- Data of the stand-in server (StandInServer.cs), loaded into a new in-memory SQLite database at
-- every start: the application IDs that the app-ID service accepts, the users that the sign-in
-- accepts, and two small tables of sample data to query.
CREATE TABLE applications (app_id TEXT PRIMARY KEY, name TEXT NOT NULL);
INSERT INTO applications VALUES ('DEMO-APP', 'IWebClient example');

CREATE TABLE users (user_name TEXT PRIMARY KEY, password TEXT NOT NULL);
INSERT INTO users VALUES ('jdoe', 'forest2026');

CREATE TABLE forests (forest_id INTEGER PRIMARY KEY, name TEXT NOT NULL, state TEXT NOT NULL, acres INTEGER);
INSERT INTO forests VALUES (1, 'Cedar Ridge', 'OR', 1200);
INSERT INTO forests VALUES (2, 'Pine & Fir Hollow', 'WA', 860);
INSERT INTO forests VALUES (3, 'Aspen Flats', 'CO', NULL);

CREATE TABLE inspections (inspection_id INTEGER PRIMARY KEY, forest_id INTEGER NOT NULL REFERENCES forests, inspector TEXT NOT NULL, result TEXT NOT NULL);
INSERT INTO inspections VALUES (1, 1, 'jdoe', 'passed');
INSERT INTO inspections VALUES (2, 2, 'jdoe', 'follow-up');
INSERT INTO inspections VALUES (3, 1, 'asmith', 'passed');
