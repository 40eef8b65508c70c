-- Stand-in for the LDC server's own store: the database, login and tables that stubs/Ldc (Ldc.dll.config) names.
CREATE DATABASE IF NOT EXISTS ldc;
CREATE USER IF NOT EXISTS 'ldc'@'localhost' IDENTIFIED BY 'ldc';
CREATE USER IF NOT EXISTS 'ldc'@'127.0.0.1' IDENTIFIED BY 'ldc';
-- The components open the database each client names, so the login reaches every database on the server.
GRANT ALL PRIVILEGES ON *.* TO 'ldc'@'localhost';
GRANT ALL PRIVILEGES ON *.* TO 'ldc'@'127.0.0.1';
USE ldc;
-- Passwords are kept as SHA2(password, 256).
CREATE TABLE IF NOT EXISTS users (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(128) NOT NULL UNIQUE, password CHAR(64) NULL);
-- Group 1 is the administrators' group.
CREATE TABLE IF NOT EXISTS groupmembers (iduser INT NOT NULL, idgroup INT NOT NULL, PRIMARY KEY (iduser, idgroup));
CREATE TABLE IF NOT EXISTS sessions (id CHAR(38) PRIMARY KEY, iduser INT NOT NULL, dbname VARCHAR(64) NOT NULL, machine VARCHAR(128) NULL, client VARCHAR(64) NULL, activegroups VARCHAR(1024) NOT NULL DEFAULT '', created TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP);
